// Stand-in for the Unity engine (not Unity itself): the value types and static services that the
// game's scripts call: vectors, colours, Mathf, Random, Time, Screen, Debug, PlayerPrefs,
// Application and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public void Normalize()
		{
			float m = (float)Math.Sqrt(sqrMagnitude);
			if (m > 1E-05f) this = this / m; else this = new Vector3();
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color gray { get { return new Color(.5f, .5f, .5f, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		/// <summary>RRGGBB or RRGGBBAA, with an optional leading '#'.</summary>
		public static bool TryParseHexString(string hex, out Color color)
		{
			color = new Color();
			uint v;
			if (hex == null) return false;
			hex = hex.TrimStart('#');
			if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) return false;
			if (hex.Length == 6) v = (v << 8) | 0xFF;
			color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public static class Mathf
	{
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static float value { get { return (float)random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts a fixed sixtieth of a second in this stub, unlike Unity, where
		/// deltaTime is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 640 by 960 in this stub, unlike Unity, which reports the device's
		/// real size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Settable here so tests can switch it, unlike Unity, where isDebugBuild is read-only.
		/// </summary>
		public static bool isDebugBuild { get; set; }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>Kept in a file in persistentDataPath beside the save, as the phone keeps them between launches.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		/// <summary>
		/// Each set writes all prefs to the file at once in this stub, unlike Unity, which writes
		/// them on PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { prefs[key] = value; Write(); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; Write(); }
		public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string s ? s : string.Empty; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }

		static void Write() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }

		/// <summary>The player's start: the prefs of persistentDataPath's file, if any, else none.</summary>
		internal static void Read()
		{
			prefs.Clear();
			if (!File.Exists(file)) return;
			foreach (var pref in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
				prefs[pref.Key] = pref.Value.ValueKind == JsonValueKind.Number ? (object)pref.Value.GetInt32() : pref.Value.GetString();
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; }
		/// <summary>
		/// Always false in this stub, unlike Unity, where it is true inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name, false); }
		public static void LoadLevelAdditive(string name) { PlayerLoop.LoadLevel(name, true); }

		/// <summary>No renderer here: the screenshot is a blank file.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
		}
	}

	public sealed class TextAsset : Object
	{
		public string text { get; set; }
	}

	public sealed class Sprite : Object { }

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Registers an asset under its Resources path, as the start does for the game's art.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset.name == null) asset.name = Path.GetFileName(path);
			assets[path] = asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			if (assets.TryGetValue(path, out asset)) return asset as T;
			if (typeof(T) != typeof(TextAsset)) return null;
			foreach (string ext in new[] { ".csv", ".txt" }) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
			}
			return null;
		}
	}
}
