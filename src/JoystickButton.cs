/*
 * Shows targetObject while the sibling tk2dUIItem is pressed and hides it again on up or release,
 * handling these events only while this component is enabled.
 */
using UnityEngine;

public class JoystickButton : MonoBehaviour {
	
	public GameObject targetObject;
	private tk2dUIItem uiItem;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable(){
		uiItem = GetComponent<tk2dUIItem>();
		uiItem.OnDown += ButtonDown;
		uiItem.OnUp += ButtonOnUp;
		uiItem.OnRelease += OnRelease;
	}
	
	void OnDisable(){
		// Removes the same three handlers that OnEnable added, so a disabled component stops
		// toggling targetObject.
		uiItem.OnDown -= ButtonDown;
		uiItem.OnUp -= ButtonOnUp;
		uiItem.OnRelease -= OnRelease;
	}
	
	void OnRelease(){
		targetObject.SetActive(false);
	}
	
	void ButtonOnUp(){
		targetObject.SetActive(false);
	}
	
	void ButtonDown(){
		targetObject.SetActive(true);
	}
	
}
