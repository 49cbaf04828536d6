/*
 * Holds per-camera extent, target offset and index values set in the inspector. In the editor it
 * draws lines outlining a rectangle from the origin to the right and top extents.
 */
using UnityEngine;

public class SmoothFollowCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public float CameraLeftExtent = 0.0f;
	public float CameraRightExtent= 470f;
	public float CameraTopExtent  = 1700f;
	public float CameraBottomExtent = 300f;
	
	public float TargetOffsetFromBottomOfScreen = 100f;
	
	public int CameraIndex = 0;
	
	void OnDrawGizmos()
	{
		// Both offsets are added to the right and top extents before drawing, so the outline
		// reaches past the extents themselves.
		float phoneOffsetX = 320;
		float phoneOffsetY = 568;
		
		// draw our extents for debugging!
		Gizmos.DrawLine( new Vector3( ( 0 ), ( 0 ), 0 ), new Vector3( CameraRightExtent + phoneOffsetX, 0, 0) );
		Gizmos.DrawLine( new Vector3( ( 0 ), ( 0 ), 0 ), new Vector3( 0, CameraTopExtent + phoneOffsetY, 0) );		
		
		Gizmos.DrawLine( new Vector3( ( 0 ), ( CameraTopExtent + phoneOffsetY ), 0 ), new Vector3( CameraRightExtent + phoneOffsetX, CameraTopExtent + phoneOffsetY, 0) );
		Gizmos.DrawLine( new Vector3( ( CameraRightExtent + phoneOffsetX ), ( CameraTopExtent + phoneOffsetY ), 0 ), new Vector3( CameraRightExtent + phoneOffsetX, 0, 0) );
	}
}
