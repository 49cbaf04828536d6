// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): nothing is heard; the state is recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1;
		public int samples = 44100, channels = 1, frequency = 44100;
		public bool isReadyToPlay { get { return true; } }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>isPlaying is true from Play until Stop/Pause, or until the clip's length has passed for a non-looping clip.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume, ignoreListenerPause, bypassEffects;
		public float volume = 1, pitch = 1, panLevel = 1, pan, spread, dopplerLevel = 1, minDistance = 1, maxDistance = 500;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;
		[NonSerialized] internal List<AudioClip> oneShots = new List<AudioClip> ();

		public bool isPlaying {
			get { return playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length); }
		}
		public float time { get; set; }
		public int timeSamples { get; set; }
		public void Play () { playing = true; startedAt = Time.realtimeSinceStartup; }
		public void Play (ulong delay) { Play (); }
		public void PlayDelayed (float delay) { Play (); }
		public void Stop () { playing = false; }
		public void Pause () { playing = false; }
		public void PlayOneShot (AudioClip clip) { oneShots.Add (clip); }
		public void PlayOneShot (AudioClip clip, float volumeScale) { oneShots.Add (clip); }
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}
}
