// Stand-in for the Unity engine's physics and cameras (UnityEngine): axis-aligned box colliders,
// rigid bodies under gravity, rays that hit triggers too (as Unity 3's do), trigger and collision
// messages when two boxes begin to overlap, and cameras that turn screen points into rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	/// <summary>A box of size world units, centred on its object.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;

		/// <summary>The mass is 1.</summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity;
		static HashSet<int> ignored;
		static HashSet<Tuple<Collider, Collider>> touching;

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			ignored = new HashSet<int>();
			touching = new HashSet<Tuple<Collider, Collider>>();
		}

		static Physics() { Reset(); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			foreach(int key in new[] { layer1 * 32 + layer2, layer2 * 32 + layer1 }) {
				if(ignore) { ignored.Add(key); } else { ignored.Remove(key); }
			}
		}

		static List<Collider> Colliders() { return Engine.Active().Select(go => go.collider).Where(c => c != null).ToList(); }

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Cast(ray, 0, out hit); }

		/// <summary>The same as Raycast against boxes grown by the radius.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit) { return Cast(ray, radius, out hit); }

		/// <summary>The nearest box that the ray enters from outside, but on layer 2, Ignore Raycast.</summary>
		static bool Cast(Ray ray, float radius, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach(Collider c in Colliders().Where(c => c.gameObject.layer != 2)) {
				Vector3 half = c.size / 2 + Vector3.one * radius, centre = c.transform.position;
				float enter = float.MinValue, exit = float.MaxValue;
				for(int axis = 0; axis < 3; axis++) {
					float o = Axis(ray.origin, axis) - Axis(centre, axis), d = Axis(ray.direction, axis), h = Axis(half, axis);
					if(Math.Abs(d) < 1e-7f) {
						if(Math.Abs(o) > h) { exit = float.MinValue; }
						continue;
					}
					float t1 = (-h - o) / d, t2 = (h - o) / d;
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if(enter > 0 && enter <= exit && enter < nearest) {
					nearest = enter;
					hit.collider = c;
					hit.point = ray.origin + ray.direction * enter;
				}
			}
			return hit.collider != null;
		}

		static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		/// <summary>
		/// Moves the bodies in steps short enough that none passes through a box, with contacts after each; a body
		/// that touches a box that is not a trigger stops there.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = Engine.Active().Select(go => go.rigidbody).Where(b => b != null && !b.isKinematic).ToList();
			float travel = bodies.Select(b => b.velocity.magnitude * dt + (b.useGravity ? gravity.magnitude * dt * dt : 0)).DefaultIfEmpty(0).Max();
			int steps = Math.Max(1, (int)Math.Ceiling(travel / 0.5f));
			float h = dt / steps;
			for(int i = 0; i < steps; i++) {
				foreach(Rigidbody b in bodies) {
					if(touching.Any(pair => (pair.Item1 == b.collider || pair.Item2 == b.collider) && !pair.Item1.isTrigger && !pair.Item2.isTrigger)) {
						b.velocity = Vector3.zero;
						continue;
					}
					Vector3 g = b.useGravity ? gravity : Vector3.zero;
					b.transform.position += b.velocity * h + g * (h * h / 2);
					b.velocity += g * h;
				}
				Contacts();
			}
		}

		static void Contacts()
		{
			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Tuple<Collider, Collider>> begun = new List<Tuple<Collider, Collider>>();
			for(int i = 0; i < all.Count; i++) {
				for(int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if((a.rigidbody == null && b.rigidbody == null) || ignored.Contains(a.gameObject.layer * 32 + b.gameObject.layer)) { continue; }
					Vector3 d = a.transform.position - b.transform.position, reach = (a.size + b.size) / 2;
					if(Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z) {
						Tuple<Collider, Collider> pair = Tuple.Create(a, b);
						now.Add(pair);
						if(!touching.Contains(pair)) { begun.Add(pair); }
					}
				}
			}
			touching = now;
			foreach(Tuple<Collider, Collider> pair in begun) {
				Collider a = pair.Item1, b = pair.Item2;
				if(a.isTrigger || b.isTrigger) {
					a.gameObject.Send("OnTriggerEnter", b);
					b.gameObject.Send("OnTriggerEnter", a);
				} else {
					a.gameObject.Send("OnCollisionEnter", new Collision { collider = b });
					b.gameObject.Send("OnCollisionEnter", new Collision { collider = a });
				}
			}
		}
	}

	/// <summary>Perspective by fieldOfView (vertical, degrees), or orthographic by orthographicSize (half the height).</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main { get { return Engine.Active().Where(go => go.tag == "MainCamera").Select(go => go.camera).FirstOrDefault(c => c != null); } }

		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Where a screen point lies on the plane at distance 1 (perspective) or 0 (orthographic).</summary>
		Vector3 Offset(Vector3 screen)
		{
			float nx = 2 * screen.x / Screen.width - 1, ny = 2 * screen.y / Screen.height - 1;
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return transform.right * (nx * halfHeight * aspect) + transform.up * (ny * halfHeight);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 offset = Offset(position);
			return orthographic ? new Ray(transform.position + offset, transform.forward) : new Ray(transform.position, transform.forward + offset);
		}

		/// <summary>The point at depth position.z along the camera's forward.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 offset = Offset(position);
			return transform.position + (orthographic ? offset + transform.forward * position.z : (transform.forward + offset) * position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float depth = Vector3.Dot(d, transform.forward), scale = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float nx = Vector3.Dot(d, transform.right) / (scale * aspect), ny = Vector3.Dot(d, transform.up) / scale;
			return new Vector3((nx + 1) * Screen.width / 2, (ny + 1) * Screen.height / 2, depth);
		}
	}
}
