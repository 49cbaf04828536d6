/*
 * Makes this object follow the main camera, scaled by speedX and speedY plus offsets, so it
 * scrolls at its own rate as a parallax layer. Its z position never changes.
 */
using UnityEngine;

public class Parallax : MonoBehaviour {

    public float speedX = 1.0f;
    public float speedY = 0.88f;

	// Use this for initialization
	void Awake () {
		// Awake uses the offsetX set in the inspector, because Start has not yet replaced it.
		this.transform.position = new Vector3( offsetX + Camera.main.transform.position.x * speedX, offsetY + Camera.main.transform.position.y * speedY, this.transform.position.z );
	}

    private Vector3 startPosition = Vector3.zero;
    public float offsetX;
    public float offsetY;
    void Start () {
		


        startPosition = Camera.main.transform.position;
        // This cancels the camera's starting x. For example, camera x 10 with speedX 1 gives -10 +
        // 10, so the layer starts at x 0.
        offsetX = -startPosition.x;

        this.transform.position = new Vector3(offsetX + Camera.main.transform.position.x * speedX, offsetY + Camera.main.transform.position.y * speedY, this.transform.position.z);
    }
	
	// Update is called once per frame
	void LateUpdate () {

        // LateUpdate runs after every Update, so this reads the camera position after Update has
        // moved it this frame.
        this.transform.position = new Vector3(offsetX + Camera.main.transform.position.x * speedX, offsetY + Camera.main.transform.position.y * speedY, this.transform.position.z);


	}
}
