// Stand-in for the PlayHaven ads SDK (PlayHaven.PlayHavenManager). Shows nothing: ContentRequest only
// records the placement name in requests.
using System.Collections.Generic;

namespace PlayHaven
{
	public class PlayHavenManager
	{
		static PlayHavenManager _instance;
		public List<string> requests = new List<string> ();

		public static PlayHavenManager instance {
			get {
				if (_instance == null) {
					_instance = new PlayHavenManager ();
				}
				return _instance;
			}
		}

		public int ContentRequest (string placement)
		{
			requests.Add (placement);
			return requests.Count;
		}
	}
}
