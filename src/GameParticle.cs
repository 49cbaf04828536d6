/*
 * Pauses and resumes this object's ParticleSystem on Game.OnPause, subscribed only while enabled;
 * the paused flag keeps a repeated event from calling Pause or Play again.
 */
using UnityEngine;

public class GameParticle: MonoBehaviour {
	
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
				if (transform.gameObject.GetComponent<ParticleSystem>() != null) {
					paused = true;
					transform.gameObject.GetComponent<ParticleSystem>().Pause();
				}
			}
			
		} else {
			
			if(paused){
				if (transform.gameObject.GetComponent<ParticleSystem>() != null) {
					paused = false;			
					transform.gameObject.GetComponent<ParticleSystem>().Play();
				}
			}
			
		}
		
	}
}
