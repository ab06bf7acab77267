// Stand-in for UnityEngine (Unity 4 API): legacy Animation, AnimationState, AnimationClip — not the real engine; keeps which clips
// play and their times (a clip runs for its length in game time; a blank clip's length is 0), animates nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers, BasedOnClipBounds, BasedOnUserBounds }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal Animation m_Anim;
		internal bool m_Enabled;
		float m_Time, m_Clock, m_Speed = 1f;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		static float Now { get { return Time.time; } }
		float Raw { get { return m_Enabled ? m_Time + (Now - m_Clock) * m_Speed : m_Time; } }
		internal WrapMode Mode
		{
			get { WrapMode w = wrapMode != WrapMode.Default ? wrapMode : m_Anim != null ? m_Anim.wrapMode : WrapMode.Default; return w == WrapMode.Default ? WrapMode.Once : w; }
		}
		// A Once clip stops and rewinds when it runs past its end (or its start, played backwards).
		internal void Update()
		{
			if (!m_Enabled || Mode != WrapMode.Once) return;
			float t = Raw;
			if ((m_Speed >= 0f && t >= length) || (m_Speed < 0f && t <= 0f)) { m_Enabled = false; m_Time = 0f; }
		}
		public bool enabled { get { Update(); return m_Enabled; } set { m_Time = Raw; m_Clock = Now; m_Enabled = value; } }
		public float time { get { Update(); return Raw; } set { m_Time = value; m_Clock = Now; } }
		public float speed { get { return m_Speed; } set { m_Time = Raw; m_Clock = Now; m_Speed = value; } }
		public float normalizedTime { get { float l = length; return l > 0f ? time / l : 0f; } set { time = value * length; } }
		internal void Start(bool rewind)
		{
			Update();
			if (rewind || !m_Enabled) { m_Time = m_Speed < 0f ? length : 0f; }
			else m_Time = Raw;
			m_Clock = Now; m_Enabled = true; weight = 1f;
		}
		internal void Halt() { m_Enabled = false; m_Time = 0f; weight = 0f; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;
		// The default clip is one of the component's clips, as in the inspector's list.
		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; Default(); } }
		public AnimationCullingType cullingType { get; set; }
		WrapMode m_Wrap;
		public WrapMode wrapMode { get { return m_Wrap; } set { m_Wrap = value; foreach (var s in m_States) s.wrapMode = value; } }

		public AnimationState this[string name] { get { foreach (var s in m_States) if (s.name == name) return s; return null; } }
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		internal override void AfterClone(Component original)
		{
			m_States = new List<AnimationState>();
			foreach (AnimationState s in (Animation)original) { var n = AddState(s.clip, s.name); n.wrapMode = s.wrapMode; n.layer = s.layer; n.speed = s.speed; }
		}

		public void AddClip(AnimationClip clip, string newName) { AddState(clip, newName); }
		/// <summary>
		/// firstFrame and lastFrame are ignored here, so the whole clip is added under newName;
		/// Unity instead makes a new clip that covers only that frame range.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddState(clip, newName); }
		AnimationState AddState(AnimationClip clip, string newName)
		{
			var s = this[newName];
			if (s == null) { s = new AnimationState { m_Anim = this, name = newName }; m_States.Add(s); }
			s.clip = clip;
			s.wrapMode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_Wrap;
			return s;
		}
		public void RemoveClip(string clipName) { var s = this[clipName]; if (s != null) m_States.Remove(s); }
		public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }

		AnimationState Default()
		{
			if (clip == null) return null;
			foreach (var s in m_States) if (s.clip == clip) return s;
			return AddState(clip, clip.name);
		}
		public bool Play() { var s = Default(); return s != null && Play(s.name); }
		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var o in m_States) if (o != s && o.layer == s.layer) o.Halt();
			s.Start(false);
			return true;
		}
		// Clips are not blended: a cross-fade switches at once.
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// fadeLength is ignored: the weight is set at once and a target of zero halts the state at
		/// once, whereas Unity fades the weight over fadeLength seconds.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			var s = this[animation];
			if (s == null) return;
			if (targetWeight > 0f) { if (!s.enabled) s.Start(false); s.weight = targetWeight; }
			else s.Halt();
		}
		public void Stop() { foreach (var s in m_States) s.Halt(); }
		public void Stop(string name) { var s = this[name]; if (s != null) s.Halt(); }
		/// <summary>
		/// Empty in this stub; Unity's Sample applies the current state of every enabled animation
		/// to the object at once.
		/// </summary>
		public void Sample() { }
		/// <summary>
		/// Empty in this stub; Unity's SyncLayer matches the playback speed of all animations on
		/// that layer.
		/// </summary>
		public void SyncLayer(int layer) { }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }
		public bool isPlaying { get { foreach (var s in m_States) if (s.enabled) return true; return false; } }
	}
}
