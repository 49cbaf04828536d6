// Stand-in for 2D Toolkit's sprite animation (tk2dAnimatedSprite of the legacy API, tk2dSpriteAnimator,
// tk2dSpriteAnimationClip). No frames are played: the components keep the clip they were told to play.
// The end of a clip is the host's part: a test or the example calls CompleteAnimation(), which fires the
// completion delegate as tk2d does when a non-looping clip ends (and clears the legacy sprite's Playing).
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
	tk2dSpriteAnimationClip currentClip;

	public void Play ()
	{
		if (currentClip == null) {
			currentClip = new tk2dSpriteAnimationClip ();
		}
	}

	public void Play (string name)
	{
		currentClip = new tk2dSpriteAnimationClip ();
		currentClip.name = name;
	}

	public void StopAndResetFrame ()
	{
	}

	// Host call: the current clip has reached its end.
	public void CompleteAnimation ()
	{
		if (AnimationCompleted != null) {
			AnimationCompleted (this, currentClip);
		}
	}
}
