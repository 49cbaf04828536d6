using UnityEngine;

/// <summary>
/// Movement settings of one Player and its vertical speed, which gravity, jumps and landings
/// change and which a portal hands from the old leader to the new one.
/// </summary>
[System.Serializable]
public class PlayerMovementControl
{
	public float walkSpeed = 90.0f;
	// The speed power-up multiplies walkSpeed by this.
	public float speedIncreaseFactor = 1.5f;
	public float jumpSpeed = 260.0f;
	public float gravity = 700.0f;
	public float maxFallSpeed = 400.0f;

	[HideInInspector]
	public float verticalSpeed;
}
