using UnityEngine;

/// <summary>
/// Empty component; carries no behaviour.
/// </summary>
public class ShopUpgrades : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
