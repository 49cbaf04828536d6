// Stand-in for the SoundManager audio package. Nothing is heard; musicMuted / sfxMuted keep the mutes.
using UnityEngine;

public static class SoundManager
{
	public static bool musicMuted;
	public static bool sfxMuted;

	public static void PlaySFX (AudioClip clip)
	{
	}

	public static void PlaySFX (AudioClip clip, float volume)
	{
	}

	// The cap group (at most a few of one kind at once) is not modelled.
	public static void PlayCappedSFX (AudioClip clip, string cappedID, float volume)
	{
	}

	public static AudioSource PlaySFXLoop (GameObject target, AudioClip clip)
	{
		AudioSource source = target.AddComponent<AudioSource> ();
		source.loop = true;
		return source;
	}

	public static void PlayConnection (string connectionName)
	{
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
	}

	public static void UnPause ()
	{
	}
}
