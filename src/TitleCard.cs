/*
 * Component whose Start and LateUpdate do nothing; it holds a loadingMenu flag.
 */
using UnityEngine;

public class TitleCard : MonoBehaviour {
	private bool loadingMenu;

	void Start () {
	
	}
	
	void LateUpdate () {

	}
}
