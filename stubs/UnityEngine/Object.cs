// Stand-in for the Unity engine (UnityEngine): objects, game objects with Unity 3's own active
// flags, components, messages by name, Instantiate and Destroy. Only what the game and the host
// call; the frame loop that drives them is Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute { }

	public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string ownName;

		public virtual string name { get { return ownName; } set { ownName = value; } }

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Both Instantiate forms cast to GameObject, so passing a component throws
		/// InvalidCastException, where Unity clones that component's object and returns the copied
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, position, rotation);
		}

		/// <summary>Takes effect at the end of the frame, or after t seconds.</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if(obj != null) { Engine.destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.Active().SelectMany(go => go.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, ownActive = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }

		/// <summary>This object's own flag; its children keep theirs.</summary>
		public bool active {
			get { return ownActive; }
			set {
				if(ownActive == value) { return; }
				ownActive = value;
				foreach(Component c in components.ToList()) { Engine.Switched(c, value); }
			}
		}

		/// <summary>Children first, so the object's own OnEnable finds them already active.</summary>
		public void SetActiveRecursively(bool state)
		{
			foreach(Transform child in transform.children.ToList()) { child.gameObject.SetActiveRecursively(state); }
			active = state;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : class { return transform.GetComponentInChildren<T>(); }
		public bool CompareTag(string t) { return tag == t; }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// Only an exact match on an active object's name counts here; Unity also reads a name
		/// containing '/' as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(go => go.name == name); }

		/// <summary>
		/// A tag that was never defined gives an empty array in this stub, where Unity throws an
		/// exception.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(go => go.tag == tag).ToArray(); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }

		/// <summary>Calls the method on every behaviour here that has it, with no argument or one.</summary>
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if(!Send(method, value) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + method + " has no receiver!");
			}
		}

		public void SendMessageUpwards(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			for(Transform t = transform; t != null; t = t.parent) { received |= t.gameObject.Send(method, value); }
			if(!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessageUpwards " + method + " has no receiver!");
			}
		}

		public void SendMessageUpwards(string method, SendMessageOptions options) { SendMessageUpwards(method, null, options); }

		internal bool Send(string method, object value)
		{
			if(!inScene || !Engine.IsActive(this)) { return false; }
			bool received = false;
			foreach(MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo m = Engine.Method(mb.GetType(), method);
				if(m == null) { continue; }
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				if(ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value)) {
					Debug.LogError("Failed to call function " + method + " of class " + mb.GetType().Name + ": the argument is a " + value.GetType().Name + ", not a " + ps[0].ParameterType.Name);
					continue;
				}
				Engine.Call(mb, m, ps.Length == 1 ? new[] { value } : new object[0]);
			}
			return received;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Camera camera { get { return gameObject.camera; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string t) { return gameObject.tag == t; }

		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

		/// <summary>This object's and its active descendants' components, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			if(gameObject.active) { found.AddRange(gameObject.components.OfType<T>()); }
			foreach(Transform child in transform.children) { found.AddRange(child.GetComponentsInChildren<T>()); }
			return found.ToArray();
		}

		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }

		/// <summary>Called on the copy made by Instantiate, to copy what a field copy would share.</summary>
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if(isEnabled == value) { return; }
				isEnabled = value;
				if(this is MonoBehaviour && gameObject.active) { Engine.Toggle((MonoBehaviour)this, value, false); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, isOn;

		public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }

		public Coroutine StartCoroutine(string method, object value)
		{
			MethodInfo m = Engine.Method(GetType(), method);
			object routine = Engine.Invoke(this, m, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
			return Engine.Start(this, method, routine as IEnumerator);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, null, routine); }

		/// <summary>Stops the coroutines started here under that name, even the one calling.</summary>
		public void StopCoroutine(string method)
		{
			foreach(Engine.Routine r in Engine.routines.Where(r => r.owner == this && r.name == method)) { r.done = true; }
		}

		public void StopAllCoroutines()
		{
			foreach(Engine.Routine r in Engine.routines.Where(r => r.owner == this)) { r.done = true; }
		}

		public void InvokeRepeating(string method, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, next = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == method); }
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world pose.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if(parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if(value != null) { value.children.Add(this); }
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			// The parent's localScale is never applied, so a child's world position is the
			// parent's position plus the parent's rotation times localPosition, and the setter
			// undoes only that; Unity also scales the local offset by the parents' scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Looks only at direct children by exact name, where Unity also reads a name containing
		/// '/' as a path down the hierarchy.
		/// </summary>
		public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 point) { rotation = Quaternion.LookRotation(point - position); }

		/// <summary>Turns by Euler angles in degrees about the object's own axes.</summary>
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		/// <summary>Unity 3's form: a world axis through the object's own position, in radians.</summary>
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
	}
}
