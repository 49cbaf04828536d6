/*
 * Every frame, places the object at its offset plus the camera position scaled by speedY, keeping
 * its own z; for example, camera x 100 gives x = 420 + 88 = 508.
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour {
 #region Statics

 public float speedY = 0.88f;
 public float offsetX = 420f;
 public float offsetY = 420f;

 #endregion

 #region Functions

 void Start() {
 }

 void Update() {
	Vector3 parallaxMovement = new Vector3(offsetX + Camera.main.transform.position.x * (speedY), offsetY + Camera.main.transform.position.y * (speedY), transform.position.z);
  transform.position = parallaxMovement;
 }

 #endregion
}
