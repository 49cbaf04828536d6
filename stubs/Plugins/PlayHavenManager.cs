// Stand-in for the PlayHaven ads SDK (PlayHaven.PlayHavenManager). Shows nothing: ContentRequest does nothing.

namespace PlayHaven
{
	public class PlayHavenManager
	{
		static PlayHavenManager _instance;

		public static PlayHavenManager instance {
			get {
				if (_instance == null) {
					_instance = new PlayHavenManager ();
				}
				return _instance;
			}
		}

		public void ContentRequest (string placement)
		{
		}
	}
}
