/*
 * Drives a collectible coin or death sandwich. It can bob along a sine wave, stop falling once
 * ground is found by a downward raycast, and, when timed, blink and then destroy itself after its
 * time runs out. While the game is paused it freezes its rigidbody and restores the saved
 * velocities on resume. When the leader touches it outside game over or a win, it plays a sound,
 * hides its model, shows an optional collider, spawns a brief explosion and lowers the matching
 * PickupManager count, crediting Game for coins. Coins that touch water are removed.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public float time = 10.0f;
    public bool floats = false;
    public float speed = 3.0f;
    public float amplitude = 0.2f;

    /// <summary>
    /// Seconds of blinking allowed after time reaches zero, before the pickup is destroyed.
    /// </summary>
    private float blinkTime = 3.0f;

    public bool timed = false;
    public GameObject fbxObject;
    public GameObject activateCollider;
    public GameObject prefabExplosion = null;
    public AudioClip pickupAudioClip;
    private bool activated = false;

    public enum Type {None = 0, Coin = 1, DeathSandwich, };

    public Type type = Type.None;

    public GameObject blinkSprite;

    /// <summary>
    /// Starting interval between blink toggles. It shrinks by 0.008 each toggle, with a floor of
    /// 0.02: 0.16, 0.152, 0.144, and so on.
    /// </summary>
    private float blinkSpeedUp = 0.16f;
    private float lastBlinkTime = 0.0f;

    private bool blinkOnOff = false;

    // PAUSE
    private Vector3 saveVelocity = Vector3.zero;
    private Vector3 saveAngularVelocity = Vector3.zero;
    /// <summary>
    /// Tracks whether the rigidbody is frozen, so velocities are saved once on entering pause and
    /// restored once on leaving it.
    /// </summary>
    private bool paused = false;

	// Update is called once per frame
    void LateUpdate()
    {
        // PAUSE
        if (Game.isPaused())
        {
            return;
        }

        if (this.floats == true)
        {
            // Adds this frame's change of the sine wave to the current position, so the pickup
            // bobs by amplitude around its path whatever the frame rate.
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + this.amplitude * (Mathf.Sin(this.speed * Time.time) - Mathf.Sin(this.speed * (Time.time - Time.deltaTime))), this.transform.position.z);
        }
    }

    void FixedUpdate()
    {
        // PAUSE
        if (Game.isPaused())
        {
            // Saving only on the first paused step keeps later paused steps from overwriting the
            // stored velocities.
            if (paused == false)
            {
                paused = true;
                saveVelocity = this.rigidbody.velocity;
                saveAngularVelocity = this.rigidbody.angularVelocity;
                this.rigidbody.isKinematic = true;
            }
        }
        


        else if (paused == true)
        {
            paused = false;
            this.rigidbody.isKinematic = false;
            this.rigidbody.velocity = saveVelocity;
            this.rigidbody.angularVelocity = saveAngularVelocity;
            // WakeUp puts the body back into simulation straight away after the restore.
            this.rigidbody.WakeUp();
        }

        // PAUSE
        if (Game.isPaused())
        {
            return;
        }
        

        if (this.floats == true)
        {
            // Drop till hit
            RaycastHit hit;
            CapsuleCollider myCollider = (CapsuleCollider)this.transform.collider;
            // Only y is used as the ray length: the capsule radius scaled by z, plus 4. For
            // example, radius 1 and scale z 2 reach 6 units.
            Vector3 colliderSize = new Vector3(0, myCollider.radius * this.transform.localScale.z + 4.0f, 0);
            if (Physics.Raycast(this.transform.position, -Vector3.up, out hit, colliderSize.y))
            {
                // Ground within reach clears the y and z velocity and keeps only x.
                this.rigidbody.velocity = new Vector3(this.rigidbody.velocity.x, 0.0f, 0f);
            }

            if (activated)
            {
                // Once collected, a floating pickup is held in place.
                this.rigidbody.velocity = Vector3.zero;
            }
        }

        // for timed objects like the death sandwich
        if (this.timed == true)
        {
            // time drains first; blinkTime starts draining only once time is at or below zero.
            time -= Time.deltaTime;
            if (time <= 0.0f)
            {
                this.blinkTime -= Time.deltaTime;

                if (blinkSpeedUp < 0.02f)
                {
                    blinkSpeedUp = 0.02f;
                }
                // The sprite is toggled once the current interval has passed since the last
                // toggle.
                if (Time.time - lastBlinkTime > blinkSpeedUp)
                {
                    blinkSpeedUp -= 0.008f;
                    lastBlinkTime = Time.time;
                    if (blinkOnOff)
                    {
                        blinkOnOff = false;
                        blinkSprite.SetActive(false);
                    }
                    else
                    {
                        blinkOnOff = true;
                        blinkSprite.SetActive(true);
                    }
                }

                if (this.blinkTime <= 0.0f)
                {
                    // Counts are clamped so they never drop below zero.
                    if (this.type == Type.Coin)
                    {
                        PickupManager.manager.coinsCount--;
                        if (PickupManager.manager.coinsCount <= 0)
                        {
                            PickupManager.manager.coinsCount = 0;
                        }
                    }

                    if (this.type == Type.DeathSandwich)
                    {
                        PickupManager.manager.pickupDeathSandwichCount--;
                        if (PickupManager.manager.pickupDeathSandwichCount <= 0)
                        {
                            PickupManager.manager.pickupDeathSandwichCount = 0;
                        }
                    }

                    Destroy(this.gameObject);
                }
            }
        }
        
    }

    void CheckWithCollision(Collision collision)
    {
        // A coin that touches water also lowers the coin count, the same way collection does.
        if (this.type == Type.Coin &&  collision.collider.tag == "Water")
        {
            PickupManager.manager.coinsCount--;
            if (PickupManager.manager.coinsCount <= 0)
            {
                PickupManager.manager.coinsCount = 0;
            }
            Destroy(this.gameObject);
        }

        // Only the leader collects the pickup, and only once, because activated is set and the
        // collider is disabled straight away.
        if (collision.collider.tag == "Player" && !activated && collision.collider.gameObject.GetComponent<Player>().leader && !Game.gameOver && !Game.gameWon)
        {

            activated = true;
            this.transform.collider.enabled = false;
            SoundManager.PlayCappedSFX(pickupAudioClip, "Pickup", 0.6f);
            
            if (fbxObject) {
                fbxObject.SetActive(false);
            }

            if (activateCollider)
            {
                activateCollider.SetActive(true);
            }

            if (prefabExplosion)
            {
                Vector3 offsets = Vector3.zero;
                // move upwards for death sandwich
                if (this.type == Type.DeathSandwich)
                {
                    // This 85-unit offset is applied along z.
                    offsets.z = 85.0f;
                }

                GameObject explosionObject = Instantiate(prefabExplosion, this.transform.position + offsets, Quaternion.identity) as GameObject;
                // The explosion object is removed after 1.25 seconds.
                Destroy(explosionObject, 1.25f);
            }

            if (this.type == Type.DeathSandwich)
            {
                PickupManager.manager.pickupDeathSandwichCount--;
                if (PickupManager.manager.pickupDeathSandwichCount <= 0)
                {
                    PickupManager.manager.pickupDeathSandwichCount = 0;
                }

                // A death sandwich stays half a second before removal, while a coin is destroyed
                // at once.
                Destroy(this.gameObject, 0.5f);
            }

            if (this.type == Type.Coin)
            {
                PickupManager.manager.coinsCount--;
                if (PickupManager.manager.coinsCount <= 0)
                {
                    PickupManager.manager.coinsCount = 0;
                }

                // Credits the collected coin to the game.
                Game.game.addPickupCoin();

                Destroy(this.gameObject);
            }
        }
    }

	void OnCollisionEnter (Collision collision) {
        CheckWithCollision(collision);
    }

    /// <summary>
    /// Checking while contact lasts lets a pickup already touching a player be collected once that
    /// player becomes leader.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (Game.isPaused())
        {
            return;
        }

        CheckWithCollision(collision);
    }
    

}
