// Stand-in for Unity's audio (AudioClip, AudioSource): nothing is heard; the settings are kept.

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool loop;
		public float volume = 1, panLevel = 1;

		public void Stop () { }
	}
}
