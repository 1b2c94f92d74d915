// Stand-in for the Unity engine: physics, animation and GUI types as plain holders of what is set on them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		/// <summary>
		/// Only the collider's transform is given here, while Unity gives the transform of the
		/// attached Rigidbody when the hit collider has one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class ParticleSystem : Component
	{
		public float startSpeed = 5f;
		public float startSize = 1f;
		public Color startColor { get { return m_main.m_startColor.color; } set { m_main.m_startColor.color = value; } }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		MainModule m_main = new MainModule { m_startColor = new MinMaxGradient { color = Color.white } };
		public MainModule main { get { return m_main; } }

		public class MainModule
		{
			internal MinMaxGradient m_startColor;
			public MinMaxGradient startColor { get { return m_startColor; } set { m_startColor = value; } }
		}
		public struct MinMaxGradient { public Color color; }
	}

	public class ParticleEmitter : Component
	{
		public float minEmission;
		public float maxEmission;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	// a clip's play state; time runs with Time.time while it plays
	public class AnimationState
	{
		internal AnimationClip m_clip;
		internal bool m_playing;
		float m_start;
		public string name;
		public float speed = 1f;
		public WrapMode wrapMode;
		public bool enabled { get { return m_playing; } set { m_playing = value; } }
		public float length { get { return m_clip.length; } }
		public float time
		{
			get { return m_playing ? (Time.time - m_start) * speed : 0f; }
			set { m_start = Time.time - (speed == 0f ? 0f : value / speed); }
		}
		internal bool Running { get { return m_playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || time < length); } }
		internal void Start() { m_playing = true; m_start = Time.time; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public AnimationCullingType cullingType;

		public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }
		public bool isPlaying { get { return m_states.Exists(s => s.Running); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.Running; }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState { m_clip = clip, name = newName, wrapMode = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode });
		}
		public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.m_clip == clip); }
		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }

		public bool Play() { return clip != null ? Play(clip.name) : m_states.Count > 0 && Play(m_states[0].name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			var st = this[animation];
			if (st == null && clip != null && clip.name == animation) { AddClip(clip, animation); st = this[animation]; }
			if (st == null) return false;
			// The mode argument is ignored and every state stops, while Unity's StopSameLayer
			// stops only the states on the played state's layer.
			foreach (var s in m_states) s.m_playing = false;
			if (wrapMode != WrapMode.Default) st.wrapMode = wrapMode;
			st.Start();
			return true;
		}
		public void Stop() { foreach (var s in m_states) s.m_playing = false; }
		public void Stop(string name) { var s = this[name]; if (s != null) s.m_playing = false; }
		public void Rewind() { foreach (var s in m_states) if (s.m_playing) s.time = 0f; }
		/// <summary>
		/// An empty body: Unity's Sample applies the current state of the animations to the object,
		/// while here nothing is applied.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
	}

}
