using UnityEngine;

public class ProjectileSensor : MonoBehaviour {
	public Projectile target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Once an enemy enters the proximity trigger, the linked projectile is told to detonate early.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (target != null) {
			var enemy = other.tag == "Enemy";
			if(enemy) {
				target.Activate();
			}
			return;
		}
	}
}
