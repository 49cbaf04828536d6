/*
 * Freezes and resumes every state of this object's Animation component when Game.OnPause fires, by
 * setting speed to 0 and then 1; the paused flag makes a repeated pause or resume event do
 * nothing.
 */
using UnityEngine;

public class GameAnimation : MonoBehaviour {

	private bool paused = false;


	void OnEnable(){
		Game.OnPause += OnPause;
	}

	void OnDisable(){
		Game.OnPause -= OnPause;
	}

	void OnPause( bool isPaused ){

		if( isPaused ){

			if(!paused){
				if (transform.gameObject.GetComponent<Animation>() != null) {
					paused = true;
					foreach (AnimationState a in transform.gameObject.GetComponent<Animation>().animation) {
						a.speed = 0;
					}
				}
			}

		} else {

			if(paused){
				if (transform.gameObject.GetComponent<Animation>() != null) {
					paused = false;

					foreach (AnimationState a in transform.gameObject.GetComponent<Animation>().animation) {
						a.speed = 1;
					}

				}
			}

		}

	}
}
