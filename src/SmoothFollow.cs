/*
 * Moves the camera object held in Selectedtk2dCamera each LateUpdate so the target sits at the
 * centre of its native resolution. SelectCamera activates one entry of linkedCameras, deactivates
 * the rest and starts a blend of about a second. During the blend, lastCameraPreviousPosition
 * carries each frame's applied position into the next frame's Lerp.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	public Transform target;
	Vector2 velocity;
	Vector3 _camLeft;
	Vector3 _camRight;
	Vector3 _camUp;
	Vector3 _camDown;
	
	// GAMEPLAY cameras
	public GameObject[] linkedCameras;
	int selectedCameraIndex = 0;
	
	Vector3 previousPosition;
	
	public float MinLinearDamping = 3f;
	public float MinVerticalDamping = 4f;
	
	bool changingCameras;
	float lastCameraDeltaTime;
	Vector3 lastCameraPreviousPosition;
	
	public GameObject Selectedtk2dCamera;
	
	// Use this for initialization
	void Start () 
	{
		selectedCameraIndex = 0;
		
		// Reset to -1 so the SelectCamera(2) call below is not rejected as already selected. If
		// linkedCameras has fewer than three entries, every entry is switched off and the index
		// stays -1.
		selectedCameraIndex = -1;
		SelectCamera(2);
		
		lastCameraPreviousPosition = SelectedCamera().transform.position;
	}
	
	public void SelectCamera( int index )
	{
		// Selecting the active camera again returns early, so the blend is not restarted.
		if( index == selectedCameraIndex)
		{
			return;	
		}
		
		for( int i = 0; i < linkedCameras.Length; i++ )
		{	
			// chosen object
			if( i == index)
			{
				linkedCameras[i].SetActive(true);
				selectedCameraIndex = index;
				
				changingCameras = true;
				lastCameraDeltaTime = 0f;
			}
			// off
			else
			{
				linkedCameras[i].SetActive(false);
			}
		}
	}
	
	public GameObject SelectedCamera()
	{
		// Returns the inspector field, not the linkedCameras entry activated by SelectCamera.
		return Selectedtk2dCamera;
	}
	
	public SmoothFollowCamera SelectedSmoothFollowCamera()
	{
		return Selectedtk2dCamera.GetComponent<SmoothFollowCamera>();
	}
	
	
	
	void LateUpdate()
	{
		GameObject camera = SelectedCamera();
		Vector3 position = camera.transform.position;
		
		tk2dCamera tcamera = camera.GetComponent<tk2dCamera>();
		float width = tcamera.nativeResolutionWidth;
		float height = tcamera.nativeResolutionHeight;
		
		// Offsets by half the native resolution so the target lands mid-screen: width 640 and
		// target x 1000 put the camera at x 680.
		position.x = target.position.x - ( width / 2);
		position.y = target.position.y - ( height / 2);
		
		
		// linear interpret over some small duration :)
		float x = position.x;
		float y = position.y;
		
		if( changingCameras == true)
		{
			// At 0.96 per second the blend takes about 1.04 seconds. Each Lerp starts from last
			// frame's result, so the camera closes a growing fraction of the remaining gap rather
			// than following a fixed line.
			lastCameraDeltaTime += Time.deltaTime * 0.96f;
			
			
			if( lastCameraDeltaTime < 1.0f)
			{	
				x = Mathf.Lerp(lastCameraPreviousPosition.x, position.x, lastCameraDeltaTime);
				y = Mathf.Lerp(lastCameraPreviousPosition.y, position.y, lastCameraDeltaTime);
			}
			
			if( lastCameraDeltaTime > 1.0f)
			{
				changingCameras = false;
				lastCameraDeltaTime = 0f;
			}
		}
		
		
		Vector3 trueDestination = new Vector3(x, y, position.z);
		
		SelectedCamera().transform.position = trueDestination;
		
		previousPosition = trueDestination;
		
		lastCameraPreviousPosition = previousPosition;
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("game tag: " + other.gameObject.tag);
	}
	
	void OnTriggerStay(Collider other)
	{
	}

	void OnTriggerExit(Collider other)
	{
	}
	
    float WantedPositionX()
    {
        RaycastHit hitLeft;
        // The hit.point terms cancel, so a hit returns the larger of this object's x and the
        // target's x; with no hit on either side, the target's x is used.
        if (Physics.Raycast(transform.position, -transform.right, out hitLeft, transform.position.x - _camLeft.x)) return Mathf.Max((hitLeft.point.x + transform.position.x - hitLeft.point.x), target.transform.position.x);

        RaycastHit hitRight;
        if (Physics.Raycast(transform.position, transform.right, out hitRight, _camRight.x - transform.position.x)) return Mathf.Min((hitRight.point.x + transform.position.x - hitRight.point.x), target.transform.position.x);

        return target.transform.position.x;
    }

    float WantedPositionY()
    {
        RaycastHit hitLeft;
        if (Physics.Raycast(transform.position, -transform.up, out hitLeft, transform.position.y - _camDown.y)) return Mathf.Max((hitLeft.point.y + transform.position.y - hitLeft.point.y), target.transform.position.y);

        RaycastHit hitRight;
        if (Physics.Raycast(transform.position, transform.up, out hitRight, _camUp.y - transform.position.y)) return Mathf.Min((hitRight.point.y + transform.position.y - hitRight.point.y), target.transform.position.y);

        return target.transform.position.y;
    }

	void OnDrawGizmos()
	{
	}
}
