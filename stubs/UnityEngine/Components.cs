// A stand-in for the Unity engine: renderers, legacy animation, audio and the other plain parts the
// scripts use, written from their calls. Not Unity's code; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		bool on = true;
		Material[] mats = { new Material() };
		internal bool visible;
		public bool enabled { get { return on; } set { on = value; } }
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
		internal override void OnCloned()
		{
			Material[] copy = new Material[mats.Length];
			for (int i = 0; i < mats.Length; i++) copy[i] = new Material { color = mats[i].color };
			mats = copy;
			visible = false;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] points = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	public class Texture : Object { }
	public class ScriptableObject : Object { }
	public class GUISkin : ScriptableObject { }
	public class GUIElement : Behaviour { }
	public class GUITexture : GUIElement
	{
		public Color color { get; set; } = Color.white;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public float minEnergy { get; set; }
		public float maxEnergy { get; set; }
		/// <summary>Particles are art the project lacks: there is nothing to simulate.</summary>
		public void Simulate(float deltaTime) { }
	}

	public class Rigidbody : Component
	{
		/// <summary>A plain value: forces are added up here and move nothing.</summary>
		public Vector3 velocity { get; set; }
		public void AddForce(Vector3 force) { velocity += force; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	/// <summary>A sound clip. Its length is art the project lacks: a placeholder a host may set.</summary>
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float played;
		bool playing;
		float level = 1f;
		public AudioClip clip { get; set; }
		public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
		public float pitch { get; set; } = 1f;
		public bool isPlaying { get { return playing; } }
		public void Play()
		{
			played = 0f;
			playing = clip != null;
		}
		public void Stop() { playing = false; }
		/// <summary>As a source that plays on awake: switched on, it plays its clip; switched off, it stops.</summary>
		internal override void Switched(bool on) { if (on) Play(); else Stop(); }
		internal void Advance(float seconds)
		{
			played += seconds;
			if (playing && played >= clip.length) playing = false;
		}
	}

	/// <summary>One clip's state. Its length is art the project lacks: a placeholder a host may set.</summary>
	public class AnimationState
	{
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get; set; } = 1f;
		internal bool playing;
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	/// <summary>Legacy animation: a state per clip name, made when first asked for.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		/// <summary>Starts the clip from where its time stands and stops the others.</summary>
		public bool Play(string animation)
		{
			foreach (KeyValuePair<string, AnimationState> s in states)
				if (s.Key != animation && s.Value.playing) { s.Value.playing = false; s.Value.time = 0f; }
			this[animation].playing = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0f; }
		}

		/// <summary>For a host: whether a clip is playing.</summary>
		public bool IsPlaying(string name) { return this[name].playing; }

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.playing) continue;
				s.time += deltaTime * s.speed;
				if (s.speed >= 0 && s.time >= s.length) { s.time = s.length; s.playing = false; }
				else if (s.speed < 0 && s.time <= 0) { s.time = 0; s.playing = false; }
			}
		}

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> s in states) copy[s.Key] = s.Value.Copy();
			states = copy;
		}
	}
}
