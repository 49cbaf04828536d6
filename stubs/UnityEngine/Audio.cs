// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): nothing is heard; the state is recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1;
	}

	/// <summary>isPlaying: nothing here starts a source (no caller needs Play), so it stays false.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1, panLevel = 1, minDistance = 1;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;

		public bool isPlaying {
			get { return playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length); }
		}
		public float time { get; set; }
		public void Stop () { playing = false; }
		public void Pause () { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}
}
