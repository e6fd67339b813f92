// Stand-in for the Unity engine (UnityEngine): legacy Animation, renderers, materials, textures
// and audio. They keep state and draw or sound nothing; a clip can carry animation events and an
// end local rotation that its object turns to over the clip's length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		/// <summary>Where the clip leaves its object's local rotation, if it turns it.</summary>
		public Quaternion? endRotation;
	}

	public class AnimationState
	{
		public float speed = 1;
		public AnimationClip clip;
		internal float time;
		internal Quaternion from;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public AnimationState this[string name] {
			get {
				AnimationState s;
				return states.TryGetValue(name, out s) ? s : null;
			}
		}

		public void AddClip(AnimationClip newClip, string newName)
		{
			newClip.name = newName;
			states[newName] = new AnimationState { clip = newClip };
			if(clip == null) { clip = newClip; }
		}

		public bool isPlaying { get { return playing != null; } }

		public bool IsPlaying(string name) { return playing != null && playing.clip.name == name; }

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if(s == null) {
				Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			playing = s;
			s.time = 0;
			s.from = transform.localRotation;
			return true;
		}

		public void Stop() { playing = null; }

		internal override void Cloned()
		{
			states = states.ToDictionary(p => p.Key, p => new AnimationState { speed = p.Value.speed, clip = p.Value.clip });
			if(playing != null) { playing = states[playing.clip.name]; }
		}

		internal void Advance(float dt)
		{
			AnimationState s = playing;
			if(s == null) { return; }
			float before = s.time, length = s.clip.length;
			s.time += dt * s.speed;
			bool loop = s.clip.wrapMode == WrapMode.Loop;
			foreach(AnimationEvent e in s.clip.events) {
				for(float at = e.time; at < s.time; at += length) {
					if(at >= before) { gameObject.SendMessage(e.functionName); }
					if(!loop) { break; }
				}
			}
			if(s.clip.endRotation.HasValue) { transform.localRotation = Quaternion.Slerp(s.from, s.clip.endRotation.Value, s.time / length); }
			if(s.time >= length) {
				if(loop) { s.time %= length; } else if(playing == s) { playing = null; }
			}
		}
	}

	public class Texture : Object { }

	public class Material : Object
	{
		internal Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetFloat(string property, float value) { values[property] = value; }
		public void SetColor(string property, Color value) { values[property] = value; }
		public void SetTexture(string property, Texture value) { values[property] = value; }
		public void SetTextureOffset(string property, Vector2 value) { values[property + "_Offset"] = value; }
		public void SetTextureScale(string property, Vector2 value) { values[property + "_Scale"] = value; }

		public float GetFloat(string property) { return values.ContainsKey(property) ? (float)values[property] : 0; }
		public Color GetColor(string property) { return values.ContainsKey(property) ? (Color)values[property] : Color.white; }
		public Texture GetTexture(string property) { return values.ContainsKey(property) ? (Texture)values[property] : null; }

		public Vector2 mainTextureOffset {
			get { return values.ContainsKey("_MainTex_Offset") ? (Vector2)values["_MainTex_Offset"] : Vector2.zero; }
			set { SetTextureOffset("_MainTex", value); }
		}

		internal Material Copy() { return new Material { name = name, values = new Dictionary<string, object>(values) }; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// Each renderer has its own material field, with no shared material behind it. In Unity,
		/// reading material makes a per-renderer copy of the shared material. Here the field is
		/// simply copied on Cloned.
		/// </summary>
		public Material material = new Material();

		internal override void Cloned() { material = material.Copy(); }
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class Projector : Behaviour
	{
		public Material material;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop. In Unity it turns false by itself when a clip that does
		/// not loop reaches its end.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
