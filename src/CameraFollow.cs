using UnityEngine;

/// <summary>
/// On the main camera: keeps the camera on the leader along x (Game sets player every frame);
/// y and z stay where the scene put them. screenExtents is the world area the camera shows.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public GameObject player;
	public float offsetX = 0f;

	[HideInInspector]
	public Rect screenExtents;

	void Start () {
		UpdateScreenExtents ();
	}

	void LateUpdate () {
		if (player != null) {
			transform.position = new Vector3 (player.transform.position.x + offsetX, transform.position.y, transform.position.z);
		}
		UpdateScreenExtents ();
	}

	void UpdateScreenExtents () {
		Camera cam = GetComponent<Camera> ();
		if (cam == null || Screen.height == 0) {
			return;
		}
		float height = cam.orthographicSize * 2f;
		float width = height * Screen.width / Screen.height;
		screenExtents = new Rect (transform.position.x - width / 2f, transform.position.y - height / 2f, width, height);
	}
}
