// Stand-in for Unity's animation (Animator with its parameters and current state; legacy Animation with its states).
// Nothing is played: Animator.Play sets the current state, whose normalizedTime advances with time * speed / length.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode;
	}

	public struct AnimatorStateInfo
	{
		internal int hash, tag;
		internal string stateName;
		internal float time, len;
		internal bool looping;
		public int nameHash { get { return hash; } }
		public float normalizedTime { get { return time; } }
		public float length { get { return len; } }
		public bool loop { get { return looping; } }
	}

	/// <summary>
	/// Keeps bool parameters and a current state. Play(name) sets the state (the host may call
	/// it to say which state a controller would be in); nameHash = StringToHash("Base Layer." + name) unless the name has
	/// a layer prefix. currentStateName is the short name. StringToHash is a 32-bit FNV-1a of the name.
	/// </summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public string currentStateName = "";
		public string currentStateTag = "";
		public float currentStateLength = 1;
		public bool currentStateLoops = true;
		[NonSerialized] Dictionary<int, object> parameters = new Dictionary<int, object> ();
		[NonSerialized] float normalized;

		public static int StringToHash (string name)
		{
			unchecked {
				uint h = 2166136261;
				foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
				return (int)h;
			}
		}

		object Get (int id) { object v; return parameters.TryGetValue (id, out v) ? v : null; }
		public bool GetBool (string name) { return GetBool (StringToHash (name)); }
		public bool GetBool (int id) { object v = Get (id); return v is bool && (bool)v; }
		public void SetBool (string name, bool value) { SetBool (StringToHash (name), value); }
		public void SetBool (int id, bool value) { parameters [id] = value; }

		public void Play (string stateName) { Play (stateName, -1, float.NegativeInfinity); }
		public void Play (string stateName, int layer, float normalizedTime)
		{
			currentStateName = stateName ?? "";
			normalized = float.IsNegativeInfinity (normalizedTime) ? 0f : normalizedTime;
		}
		public void ForceStateNormalizedTime (float normalizedTime) { normalized = normalizedTime; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			string full = currentStateName.Contains (".") ? currentStateName : "Base Layer." + currentStateName;
			return new AnimatorStateInfo {
				hash = StringToHash (full), stateName = currentStateName, tag = StringToHash (currentStateTag),
				time = normalized, len = currentStateLength, looping = currentStateLoops
			};
		}

		internal void Advance (float dt)
		{
			if (destroyed || !en || !go.activeInHierarchy || go.IsAsset) return;
			normalized += dt * speed / (currentStateLength > 0 ? currentStateLength : 1f);
		}
	}

	[Serializable]
	public class AnimationState
	{
		public string name = "";
		public AnimationClip clip;
		public bool enabled;
		public float speed = 1, time, weight, length = 1;
		public WrapMode wrapMode;
		public int layer;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}

	/// <summary>Legacy animation: keeps clips and states; Play records the playing state (isPlaying until Stop).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState> ();

		public AnimationState this [string name] { get { return Find (name); } }
		AnimationState Find (string name)
		{
			foreach (AnimationState s in states) if (s.name == name) return s;
			if (clip != null && clip.name == name) return AddState (clip, name);
			return null;
		}
		AnimationState AddState (AnimationClip c, string name)
		{
			AnimationState s = new AnimationState { name = name, clip = c, length = c != null ? c.length : 1, wrapMode = c != null ? c.wrapMode : WrapMode.Default };
			states.Add (s);
			return s;
		}
		public AnimationClip GetClip (string name) { AnimationState s = Find (name); return s == null ? null : s.clip; }
		public void AddClip (AnimationClip clip, string newName)
		{
			states.RemoveAll (s => s.name == newName);
			AddState (clip, newName);
		}

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }
		public bool IsPlaying (string name) { AnimationState s = Find (name); return s != null && s.enabled; }

		public bool Play () { return clip != null && Play (clip.name); }
		public bool Play (string animation) { return Play (animation, PlayMode.StopSameLayer); }
		public bool Play (string animation, PlayMode mode)
		{
			AnimationState s = Find (animation);
			if (s == null) { Debug.LogWarning ("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) if (o != s) o.enabled = false;
			s.enabled = true;
			s.weight = 1;
			return true;
		}
		public void Stop () { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Stop (string name) { AnimationState s = Find (name); if (s != null) { s.enabled = false; s.time = 0; } }
		public void Rewind () { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind (string name) { AnimationState s = Find (name); if (s != null) s.time = 0; }
		public IEnumerator GetEnumerator ()
		{
			if (clip != null) Find (clip.name);
			return states.ToArray ().GetEnumerator ();
		}
	}
}
