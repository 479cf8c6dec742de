// Stand-in for the Unity engine's player (not Unity itself): the one surface that Unity does not
// have. It keeps the world, runs Awake/Start/Update/OnDestroy, coroutines, Invoke and deferred
// Destroy, loads the scenes that the start registers, and steps one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal Component owner;
		internal IEnumerator routine;
		internal bool done, atEnd;
		internal object wait;
		internal int frame;
		internal float until;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class PlayerLoop
	{
		/// <summary>Scene builders by name, registered by the start.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static int assetDepth;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
		static List<Tuple<string, bool>> loads = new List<Tuple<string, bool>>();
		static List<Component> pendingAwake;
		static bool atEndOfFrame;

		static int frameCount;

		/// <summary>Makes an asset (a prefab): objects made inside stay out of the world.</summary>
		public static T Asset<T>(Func<T> make)
		{
			assetDepth++;
			try { return make(); } finally { assetDepth--; }
		}

		/// <summary>Clears the whole world, as a fresh start of the player.</summary>
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); loads.Clear();
			Time.time = 0; frameCount = 0;
			Application.loadedLevelName = string.Empty;
			Application.persistentDataPath = persistentDataPath;
			Debug.isDebugBuild = false;
			Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.Read();
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Runs frames until the condition holds; false if it never did.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 6000)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		public static void Step()
		{
			frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour mb in Live().Where(m => m.awoken && !m.started).ToList()) {
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
			}
			foreach (MonoBehaviour mb in Live().Where(m => m.started).ToList()) {
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
			}
			Resume();
			foreach (var inv in invokes.Where(i => i.Item3 <= Time.time).ToList()) {
				invokes.Remove(inv);
				if (!inv.Item1.destroyed) Call(inv.Item1, inv.Item2);
			}
			atEndOfFrame = true;
			Resume();
			atEndOfFrame = false;
			foreach (var d in destroys.Where(d => d.Item2 <= Time.time).ToList()) {
				destroys.Remove(d);
				DestroyNow(d.Item1);
			}
			while (loads.Count > 0) {
				var load = loads[0];
				loads.RemoveAt(0);
				LoadNow(load.Item1, load.Item2);
			}
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabled);
		}

		internal static void LoadLevel(string name, bool additive) { loads.Add(Tuple.Create(name, additive)); }

		static void LoadNow(string name, bool additive)
		{
			Action build;
			if (!Scenes.TryGetValue(name, out build)) {
				Debug.LogError(string.Format("Level '{0}' couldn't be loaded because it has not been added to the build settings.", name));
				return;
			}
			if (!additive) {
				foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad && !g.destroyed).ToList()) DestroyNow(go);
				Application.loadedLevelName = name;
			}
			Debug.Log(string.Format("[player] scene {0}{1}", name, additive ? " (additive)" : string.Empty));
			pendingAwake = new List<Component>();
			try { build(); } catch (Exception e) { LogException(e); }
			var built = pendingAwake;
			pendingAwake = null;
			foreach (Component c in built) {
				if (!c.destroyed && c.gameObject.activeInHierarchy) AwakeOne(c);
			}
		}

		internal static void OnAdded(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (pendingAwake != null) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) AwakeOne(c);
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (go.isAsset || pendingAwake != null) return;
			foreach (Component c in go.components.ToList()) AwakeOne(c);
			foreach (Transform child in go.transform.children.ToList()) {
				if (child.gameObject.activeSelf) AwakeHierarchy(child.gameObject);
			}
		}

		static void AwakeOne(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				if (m != null) return m;
			}
			return null;
		}

		/// <summary>Calls a message method by name, whatever its access; an exception is logged.</summary>
		static object Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) return null;
			try { return m.Invoke(c, null); } catch (TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}

		internal static void LogException(Exception e) { Console.Error.WriteLine(e); }

		internal static Coroutine StartCoroutine(Component owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			MoveNext(c);
			return c;
		}

		static void MoveNext(Coroutine c)
		{
			bool more = false;
			try { more = !c.owner.destroyed && c.routine.MoveNext(); } catch (Exception e) { LogException(e); }
			if (!more) {
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frameCount;
			c.atEnd = atEndOfFrame;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForEndOfFrame) return atEndOfFrame && (frameCount > c.frame || !c.atEnd);
			if (atEndOfFrame || frameCount <= c.frame) return false;
			if (c.wait is WaitForSeconds) return Time.time >= c.until;
			if (c.wait is Coroutine other) return other.done;
			if (c.wait is WWW www) return www.isDone;
			return true;
		}

		static void Resume()
		{
			foreach (Coroutine c in coroutines.ToList()) {
				// Only the destruction of the owner removes a coroutine here. Unity also stops a
				// behaviour's coroutines when its GameObject is deactivated, but this stub keeps
				// resuming them.
				if (c.owner.destroyed) coroutines.Remove(c);
				else if (!c.done && Ready(c)) MoveNext(c);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time)
		{
			invokes.Add(Tuple.Create(owner, name, Time.time + time));
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(Tuple.Create(obj, Time.time + t)); }

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				if (c is MonoBehaviour mb && mb.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToList()) {
				if (c is MonoBehaviour mb && mb.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}
	}

	/// <summary>Instantiate's copy of a hierarchy, and the serializer's creation of null fields.</summary>
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Fields)) {
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
				}
			}
		}

		/// <summary>Null serialized fields of a [Serializable] class (UnityEvents) are created, and
		/// null public strings are empty, as Unity's serializer does.</summary>
		internal static void CreateSerializedFields(Component c)
		{
			foreach (FieldInfo f in AllFields(c.GetType())) {
				Type t = f.FieldType;
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
					&& !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) {
					f.SetValue(c, Activator.CreateInstance(t));
				}
				if (f.IsPublic && t == typeof(string) && f.GetValue(c) == null) f.SetValue(c, string.Empty);
			}
		}

		internal static Object Clone(Object original, Vector3? position)
		{
			var component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			foreach (var pair in map.ToList()) {
				if (pair.Key is Component from) {
					// AllFields also returns private fields that lack SerializeField, so the copy
					// takes their values too. Unity's Instantiate copies only serialized fields.
					foreach (FieldInfo f in AllFields(from.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.SetParent(null, false);
			copy.transform.position = position ?? source.transform.position;
			if (copy.activeInHierarchy) PlayerLoop.AwakeHierarchy(copy);
			return component != null ? map[component] : copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.SetActiveRaw(source.activeSelf);
			map[source] = go;
			map[source.transform] = source.transform is RectTransform ? go.transform.ToRect() : go.transform;
			foreach (Component c in source.components.Skip(1)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
			if (value is Events.UnityEventBase e) return e.CopyFor(map);
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Any other reference value, such as a list or a serializable class, is shared by the
			// original and the copy. Unity's serializer gives the copy its own instance.
			return value;
		}
	}
}
