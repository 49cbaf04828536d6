using UnityEngine;

/// <summary>
/// Removes its GameObject once time seconds have run down.
/// </summary>
public class SelfDestruct : MonoBehaviour 
{
	public float	time = 1f;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Counts down by frame time; a value of zero or less removes it on the first Update.
		time -= Time.deltaTime;
		if( time <= 0f)
		{
			Destroy( gameObject );
		}
	}
}
