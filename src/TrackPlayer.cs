using UnityEngine;

/// <summary>
/// Keeps this object on an ellipse around startpos, at the point facing the first player.
/// </summary>
public class TrackPlayer : MonoBehaviour {
	public Vector3 startingPosition;
	float X;
	float Y;
	public float a;
	public float b;
	public float alpha;
	
	Vector3 startpos;

	void Start () {
		startpos = startingPosition;
	}
	
	void Update () {
	}
	
	void LateUpdate () {
		if(Game.game != null){
			if(Game.game.playersInGame.Count > 0){
				Transform target = Game.game.playersInGame[0];
				if(target != null){
					// Atan2 takes x first here, so the angle is measured from the y axis; taking
					// it from 90 degrees turns it into the angle used by the cos/sin ellipse below.
					alpha = Mathf.Atan2(target.position.x - transform.position.x, target.position.y - transform.position.y) * 180 / Mathf.PI;
					alpha = 90 - alpha;
					// a and b are the horizontal and vertical radii. With a = 2, b = 1, alpha = 0
					// the object sits 2 units right of startpos.
					X=(startpos.x + a*Mathf.Cos(Mathf.Deg2Rad * alpha));
					Y=(startpos.y + b*Mathf.Sin (Mathf.Deg2Rad * alpha));
					transform.localPosition = new Vector3(X, Y, transform.localPosition.z);
				}
				else{
					// A missing player sends the marker back to the centre.
					transform.localPosition = startpos;
				}
			}
		}
	}
}
