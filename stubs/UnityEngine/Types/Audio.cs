// Stand-in for UnityEngine (Unity 4 API): AudioSource, AudioClip, AudioListener — not the real engine; a source "plays" its clip for
// the clip's length (unscaled time, as Unity's audio) and keeps its settings; no sound is made.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
		public bool isReadyToPlay { get { return true; } }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, panLevel = 1f;
		public bool loop;
		bool m_Playing, m_Paused;
		float m_Pos, m_Clock;

		float Rate { get { return Math.Abs(pitch); } }
		float Raw { get { return m_Playing && !m_Paused ? m_Pos + (Time.realtimeSinceStartup - m_Clock) * Rate : m_Pos; } }
		void Tick()
		{
			if (!m_Playing || m_Paused) return;
			float len = clip != null ? clip.length : 0f, t = Raw;
			if (!loop && t >= len) { m_Playing = false; m_Pos = 0f; }
		}
		public bool isPlaying { get { Tick(); return m_Playing && !m_Paused; } }
		public float time
		{
			get { Tick(); float t = Raw, len = clip != null ? clip.length : 0f; return loop && len > 0f ? t % len : t; }
			set { m_Pos = value; m_Clock = Time.realtimeSinceStartup; }
		}
		public void Play()
		{
			if (clip == null) return;
			if (!(m_Paused && m_Playing)) m_Pos = 0f;
			m_Clock = Time.realtimeSinceStartup; m_Playing = true; m_Paused = false;
		}
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_Playing = false; m_Paused = false; m_Pos = 0f; }
		public void Pause() { if (!isPlaying) return; m_Pos = Raw; m_Paused = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
