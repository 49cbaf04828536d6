// Stand-in for the SoundManager audio package. Nothing is heard: it records what would play.
// played: the names of the clips played as sound effects (not while effects are muted; null clips are
// skipped), in order. connections: the names given to PlayConnection (the music for a scene part).
// musicMuted / sfxMuted: the mutes. paused: between Pause() and UnPause().
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
	public static List<string> played = new List<string> ();
	public static List<string> connections = new List<string> ();
	public static bool musicMuted;
	public static bool sfxMuted;
	public static bool paused;

	static void Record (AudioClip clip)
	{
		if (clip != null && !sfxMuted) {
			played.Add (clip.name);
		}
	}

	public static void PlaySFX (AudioClip clip)
	{
		Record (clip);
	}

	public static void PlaySFX (AudioClip clip, float volume)
	{
		Record (clip);
	}

	// The cap group (at most a few of one kind at once) is not modelled.
	public static void PlayCappedSFX (AudioClip clip, string cappedID, float volume)
	{
		Record (clip);
	}

	public static AudioSource PlaySFXLoop (GameObject target, AudioClip clip)
	{
		Record (clip);
		AudioSource source = target.AddComponent<AudioSource> ();
		source.clip = clip;
		source.loop = true;
		return source;
	}

	public static void PlayConnection (string connectionName)
	{
		connections.Add (connectionName);
	}

	public static AudioClip Load (string clipName)
	{
		return Resources.Load (clipName) as AudioClip;
	}

	public static void MuteMusic (bool mute)
	{
		musicMuted = mute;
	}

	public static void MuteSFX (bool mute)
	{
		sfxMuted = mute;
	}

	public static void Pause ()
	{
		paused = true;
	}

	public static void UnPause ()
	{
		paused = false;
	}
}
