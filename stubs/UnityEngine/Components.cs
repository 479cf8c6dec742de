// Stand-in for the Unity engine (not Unity itself): the built-in components and services that the
// game's scripts call. There is no renderer, no sound and no phone: each keeps what it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public static Camera main {
			get {
				GameObject go = GameObject.Find("Main Camera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		/// <summary>World units are screen pixels here.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	/// <summary>Records bools and triggers. A clip's events, such as a dialog's Close clip ending in
	/// Dialog.WillClose, are attached by the scene builder with <see cref="AddEvent"/>.</summary>
	public sealed class Animator : Behaviour
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public List<string> triggers = new List<string>();
		public List<AnimationEvent> events = new List<AnimationEvent>();

		public void SetBool(string name, bool value) { bools[name] = value; }

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			foreach (AnimationEvent e in events.Where(e => e.trigger == name)) {
				PlayerLoop.StartCoroutine(this, Play(e));
			}
		}

		System.Collections.IEnumerator Play(AnimationEvent e)
		{
			yield return new WaitForSeconds(e.time);
			e.function.Invoke();
		}

		public void AddEvent(string trigger, float time, params UnityAction[] calls)
		{
			var e = new AnimationEvent { trigger = trigger, time = time };
			foreach (UnityAction call in calls) e.function.AddListener(call);
			events.Add(e);
		}
	}

	[Serializable]
	public sealed class AnimationEvent
	{
		public string trigger;
		public float time;
		public UnityEvent function = new UnityEvent();
	}

	public sealed class AudioClip : Object
	{
		public float length = 0.5f;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public bool playOnAwake = true;
		public bool loop;
		public bool isPlaying;

		public void Play() { isPlaying = true; }
	}

	/// <summary>A real HTTP GET; text is set when done.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> task;

		public WWW(string url) { task = client.GetStringAsync(url); }

		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : string.Empty; } }
	}

	/// <summary>The device's Java side: each call is logged. The native answers come back through
	/// OsAdapter's did… methods, played by a run or a test.</summary>
	public sealed class AndroidJavaClass : IDisposable
	{
		readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log(string.Format("[device] {0}.{1}({2})", className, methodName, string.Join(", ", args)));
		}

		public void Dispose() { }
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}
}

namespace UnityEngine.Audio
{
	public sealed class AudioMixerGroup : Object { }

	public sealed class AudioMixer : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

		public AudioMixer(params string[] groupNames)
		{
			foreach (string g in groupNames) groups.Add(new AudioMixerGroup { name = g });
		}

		public bool SetFloat(string name, float value) { floats[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return floats.TryGetValue(name, out value); }
		public AudioMixerGroup[] FindMatchingGroups(string subPath) { return groups.Where(g => g.name.StartsWith(subPath)).ToArray(); }
	}
}
