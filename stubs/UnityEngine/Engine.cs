// Stand-in for the Unity engine (UnityEngine): the frame loop that Unity runs and the host calls
// (Engine is the stand-in's own, not Unity's), with Time, Screen, Input, Debug and PlayerPrefs.
// Messages follow Unity 3: OnEnable at once, Start before the first Update, then Update, invokes,
// coroutines, animations and destroys at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public bool done;
			public int wakeFrame;
			public float wakeAt;
		}

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool loading;

		/// <summary>Ends the scene: every object is gone (equal to null) and time starts again.</summary>
		public static void NewScene()
		{
			foreach(GameObject go in objects) {
				go.destroyed = true;
				foreach(Component c in go.components) { c.destroyed = true; }
			}
			objects = new List<GameObject>();
			pendingStart = new List<MonoBehaviour>();
			routines = new List<Routine>();
			invokes = new List<Invocation>();
			destroys = new List<KeyValuePair<float, Object>>();
			Time.time = 0;
			Time.frameCount = 0;
			Physics.Reset();
			Input.mousePosition = Vector3.zero;
			Input.downFrame = -1;
			FingerGestures.Reset();
		}

		/// <summary>Objects made from here to EndLoad get their messages only at EndLoad.</summary>
		public static void BeginLoad() { loading = true; }

		public static void EndLoad()
		{
			loading = false;
			foreach(GameObject go in objects.ToList()) { Activate(go, false); }
		}

		/// <summary>Takes the object and its descendants out of the scene, to be copied by Instantiate.</summary>
		public static void Prefab(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach(Transform child in go.transform.children) { Prefab(child.gameObject); }
		}

		static void Activate(GameObject go, bool deep)
		{
			foreach(MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
				if(go.active && mb.enabled) { Toggle(mb, true, true); }
			}
			if(deep) {
				foreach(Transform child in go.transform.children.ToList()) { Activate(child.gameObject, true); }
			}
		}

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> Active() { return objects.Where(IsActive).ToList(); }

		internal static bool IsActive(GameObject go) { return go.ownActive && go.inScene && !go.destroyed; }

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb != null && IsActive(c.gameObject)) { Toggle(mb, true, true); }
		}

		internal static void Switched(Component c, bool on)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb != null && mb.enabled) { Toggle(mb, on, true); }
		}

		/// <summary>OnEnable and a pending Start, or OnDisable; a whole object going off also ends its coroutines and invokes.</summary>
		internal static void Toggle(MonoBehaviour mb, bool on, bool wholeObject)
		{
			if(loading || !mb.gameObject.inScene || mb.destroyed || mb.isOn == on) { return; }
			mb.isOn = on;
			if(on) {
				Call(mb, "OnEnable");
				if(!mb.started && !pendingStart.Contains(mb)) { pendingStart.Add(mb); }
			} else {
				Call(mb, "OnDisable");
				if(wholeObject) { Stop(mb); }
			}
		}

		static void Stop(MonoBehaviour mb)
		{
			foreach(Routine r in routines.Where(r => r.owner == mb)) { r.done = true; }
			invokes.RemoveAll(i => i.owner == mb);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if(!methods.TryGetValue(key, out found)) {
				for(Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[key] = found;
			}
			return found;
		}

		/// <summary>An exception in a message is logged and the frame goes on, as in Unity.</summary>
		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(mb, args);
			} catch(TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + " in " + mb.GetType().Name + "." + m.Name + ": " + e.InnerException.Message);
				return null;
			}
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if(m != null) { Call(mb, m, new object[m.GetParameters().Length]); }
		}

		/// <summary>A method that returns IEnumerator starts as a coroutine, as Unity does with messages.</summary>
		internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			object result = Invoke(mb, m, args);
			if(result is IEnumerator) { Start(mb, null, (IEnumerator)result); }
		}

		internal static Coroutine Start(MonoBehaviour mb, string name, IEnumerator body)
		{
			if(body == null) { return null; }
			Routine r = new Routine { owner = mb, name = name, body = body };
			routines.Add(r);
			Resume(r);
			return new Coroutine();
		}

		static void Resume(Routine r)
		{
			bool more;
			try {
				more = r.body.MoveNext();
			} catch(Exception e) {
				Debug.LogError(e.GetType().Name + " in coroutine " + r.owner.GetType().Name + "." + r.name + ": " + e.Message);
				more = false;
			}
			if(!more) {
				r.done = true;
				return;
			}
			// Only WaitForSeconds delays by time. Any other yielded value, including a Coroutine,
			// resumes on the next frame. In Unity, yielding a started coroutine waits until that
			// coroutine finishes.
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wakeFrame = Time.frameCount + 1;
			r.wakeAt = wait == null ? 0 : Time.time + wait.seconds;
		}

		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool wasLoading = loading;
			loading = true;
			GameObject copy = CopyTree(original, null, map);
			loading = wasLoading;
			foreach(KeyValuePair<object, object> pair in map.ToList()) {
				if(pair.Key is Component && !(pair.Key is Transform)) { CopyFields((Component)pair.Key, (Component)pair.Value, map); }
			}
			copy.name = original.name + "(Clone)";
			if(position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			if(!loading) { Activate(copy, true); }
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, ownActive = original.ownActive };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			if(parent != null) {
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach(Component c in original.components.Where(c => !(c is Transform))) {
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach(Transform child in original.transform.children) { CopyTree(child.gameObject, copy.transform, map); }
			return copy;
		}

		/// <summary>Copies the fields, pointing references into the original hierarchy at the copies.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for(Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Private fields that Unity would not serialize are copied too. Unity's
					// Instantiate copies only serialized fields and leaves the rest at their
					// initial values. A dictionary or any other object that is neither an array
					// nor a generic list is shared with the original.
					if(!f.IsInitOnly) { f.SetValue(to, Remap(f.GetValue(from), map)); }
				}
			}
			if(from is Behaviour) { ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled; }
			to.Cloned();
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if(value is Object && map.TryGetValue(value, out mapped)) { return mapped; }
			if(value is Array) {
				Array copy = (Array)((Array)value).Clone();
				for(int i = 0; i < copy.Length; i++) { copy.SetValue(Remap(copy.GetValue(i), map), i); }
				return copy;
			}
			if(value is IList && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in (IList)value) { copy.Add(Remap(item, map)); }
				return copy;
			}
			return value;
		}

		/// <summary>One frame at 30 a second; a Destroy made between frames, during a command, is carried out first, as at the end of the frame that took that input.</summary>
		public static void Step()
		{
			Destroys();
			Time.frameCount++;
			Time.time += Time.deltaTime;
			RunStarts();
			Physics.Step(Time.deltaTime);
			foreach(GameObject go in Active()) {
				foreach(MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
					if(mb.isOn && mb.started && IsActive(go)) { Call(mb, "Update"); }
				}
			}
			foreach(Invocation i in invokes.ToList()) {
				if(invokes.Contains(i) && Time.time >= i.next - 1e-4f && IsActive(i.owner.gameObject)) {
					i.next += i.rate;
					Call(i.owner, i.method);
				}
			}
			foreach(Routine r in routines.ToList()) {
				if(!r.done && Time.frameCount >= r.wakeFrame && Time.time >= r.wakeAt - 1e-4f) { Resume(r); }
			}
			routines.RemoveAll(r => r.done);
			foreach(GameObject go in Active()) {
				Animation anim = go.animation;
				if(anim != null && anim.enabled) { anim.Advance(Time.deltaTime); }
			}
			Destroys();
		}

		static void Destroys()
		{
			foreach(KeyValuePair<float, Object> d in destroys.ToList()) {
				if(d.Key <= Time.time + 1e-4f) {
					destroys.Remove(d);
					Kill(d.Value);
				}
			}
		}

		/// <summary>Runs the frames that make up this many seconds.</summary>
		public static void Run(float seconds)
		{
			for(int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--) { Step(); }
		}

		/// <summary>Every pending Start, as Unity runs them before a frame's input and Updates.</summary>
		public static void RunStarts()
		{
			for(bool progress = true; progress; ) {
				progress = false;
				foreach(MonoBehaviour mb in pendingStart.ToList()) {
					if(mb.destroyed) { pendingStart.Remove(mb); }
					if(mb.destroyed || !mb.isOn) { continue; }
					pendingStart.Remove(mb);
					mb.started = progress = true;
					Call(mb, "Start");
				}
			}
		}

		static void Kill(Object obj)
		{
			if(obj.destroyed) { return; }
			GameObject go = obj as GameObject;
			if(go == null) {
				Component c = (Component)obj;
				if(c is MonoBehaviour) { End((MonoBehaviour)c); }
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			foreach(Transform child in go.transform.children.ToList()) { Kill(child.gameObject); }
			foreach(Component c in go.components.ToList()) {
				if(c is MonoBehaviour) { End((MonoBehaviour)c); }
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			if(go.transform.parent != null) { go.transform.parent.children.Remove(go.transform); }
		}

		static void End(MonoBehaviour mb)
		{
			Toggle(mb, false, true);
			Stop(mb);
			if(mb.gameObject.inScene) { Call(mb, "OnDestroy"); }
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// deltaTime is fixed at one thirtieth of a second. In Unity it is the measured length of
		/// the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is a fixed, writable pair of fields. Unity reports the real screen or
		/// window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Input
	{
		/// <summary>
		/// GetMouseButtonDown answers only for button 0, so buttons 1 and 2 always give false.
		/// Unity reports the right and middle buttons too.
		/// </summary>
		internal static int downFrame = -1;

		/// <summary>Finger 0 of the touchscreen, in pixels from the bottom left.</summary>
		public static Vector3 mousePosition { get; internal set; }

		/// <summary>True during the frame after finger 0 went down.</summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Time.frameCount; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	/// <summary>Kept in a plain text file, a "type key value" line each, read at first use.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> values;

		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values()
		{
			if(values == null) {
				values = new Dictionary<string, string>();
				if(file != null && File.Exists(file)) {
					foreach(string line in File.ReadAllLines(file)) {
						string[] parts = line.Split('\t');
						if(parts.Length == 3) { values[parts[0] + "\t" + parts[1]] = parts[2]; }
					}
				}
			}
			return values;
		}

		static string Get(string type, string key)
		{
			string value;
			return Values().TryGetValue(type + "\t" + key, out value) ? value : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get("int", key);
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			string v = Get("float", key);
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "") { return Get("string", key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Values()["int\t" + key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values()["float\t" + key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values()["string\t" + key] = value; }

		public static void Save()
		{
			// Tabs and line breaks in a string value come back as spaces after a save and reload.
			// Unity returns the string as it was set.
			if(file != null) { File.WriteAllLines(file, Values().Select(p => p.Key + "\t" + p.Value.Replace("\t", " ").Replace("\n", " "))); }
		}
	}
}
