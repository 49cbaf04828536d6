// Stand-in for 2D Toolkit's sprite animation (tk2dAnimatedSprite of the legacy API, tk2dSpriteAnimator,
// tk2dSpriteAnimationClip). No frames are played: the components keep the clip they were told to play.
// The end of a clip is the host's part: a test or the example calls CompleteAnimation(), which stops the
// clip and fires the completion delegate as tk2d does when a non-looping clip ends.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public string name = "";
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate (tk2dAnimatedSprite sprite, int clipId);

	public AnimationCompleteDelegate animationCompleteDelegate;
	// Clip ids are given out in order of first use of a name.
	public List<string> clipNames = new List<string> ();
	public int clipId = -1;
	public bool Playing;

	public string CurrentClipName {
		get { return clipId >= 0 ? clipNames[clipId] : null; }
	}

	public int GetClipIdByName (string name)
	{
		int id = clipNames.IndexOf (name);
		if (id < 0) {
			clipNames.Add (name);
			id = clipNames.Count - 1;
		}
		return id;
	}

	public void Play (string name)
	{
		clipId = GetClipIdByName (name);
		Playing = true;
	}

	public void Stop ()
	{
		Playing = false;
	}

	// Host call: the current clip has reached its end.
	public void CompleteAnimation ()
	{
		Playing = false;
		if (animationCompleteDelegate != null) {
			animationCompleteDelegate (this, clipId);
		}
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	// The clip that Play() with no name starts when nothing was played before.
	public string defaultClipName = "";
	tk2dSpriteAnimationClip currentClip;
	bool playing;

	public tk2dSpriteAnimationClip CurrentClip {
		get { return currentClip; }
	}

	public bool IsPlaying {
		get { return playing; }
	}

	public void Play ()
	{
		if (currentClip == null) {
			currentClip = new tk2dSpriteAnimationClip ();
			currentClip.name = defaultClipName;
		}
		playing = true;
	}

	public void Play (string name)
	{
		currentClip = new tk2dSpriteAnimationClip ();
		currentClip.name = name;
		playing = true;
	}

	public void Stop ()
	{
		playing = false;
	}

	public void StopAndResetFrame ()
	{
		playing = false;
	}

	// Host call: the current clip has reached its end.
	public void CompleteAnimation ()
	{
		playing = false;
		if (AnimationCompleted != null) {
			AnimationCompleted (this, currentClip);
		}
	}
}
