// Stand-in for Unity's animation (Animator with its parameters and current state; legacy Animation with its states).
// Nothing is played: Animator.Play sets the current state, whose normalizedTime advances with time * speed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;
		public int nameHash { get { return hash; } }
		public float normalizedTime { get { return time; } }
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

		public void Play (string stateName)
		{
			currentStateName = stateName ?? "";
			normalized = 0f;
		}
		public void ForceStateNormalizedTime (float normalizedTime) { normalized = normalizedTime; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			string full = currentStateName.Contains (".") ? currentStateName : "Base Layer." + currentStateName;
			return new AnimatorStateInfo { hash = StringToHash (full), time = normalized };
		}

		internal void Advance (float dt)
		{
			if (destroyed || !en || !go.activeInHierarchy || go.IsAsset) return;
			normalized += dt * speed;
		}
	}

	[Serializable]
	public class AnimationState
	{
		public string name = "";
		public AnimationClip clip;
		public bool enabled;
		public float speed = 1;
		public float normalizedTime { get; set; }
	}

	/// <summary>Legacy animation: keeps clips and states; Play records the playing state (IsPlaying until Stop). With
	/// playAutomatically its default clip plays when its object is activated.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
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
			AnimationState s = new AnimationState { name = name, clip = c };
			states.Add (s);
			return s;
		}
		public AnimationClip GetClip (string name) { AnimationState s = Find (name); return s == null ? null : s.clip; }
		public void AddClip (AnimationClip clip, string newName)
		{
			states.RemoveAll (s => s.name == newName);
			AddState (clip, newName);
		}

		public bool IsPlaying (string name) { AnimationState s = Find (name); return s != null && s.enabled; }

		public bool Play () { return clip != null && Play (clip.name); }
		public bool Play (string animation)
		{
			AnimationState s = Find (animation);
			if (s == null) { Debug.LogWarning ("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) if (o != s) o.enabled = false;
			s.enabled = true;
			return true;
		}
		public void Stop () { foreach (AnimationState s in states) s.enabled = false; }
		public void Stop (string name) { AnimationState s = Find (name); if (s != null) s.enabled = false; }
		public void Rewind () { }
		public void Rewind (string name) { }
		public IEnumerator GetEnumerator ()
		{
			if (clip != null) Find (clip.name);
			return states.ToArray ().GetEnumerator ();
		}
	}
}
