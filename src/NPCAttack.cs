/*
 * Hurts the leader player it collides with, one hit per call. On first contact a golf cart is
 * spared; while contact lasts, the leader is hit again on every physics step unless the game is
 * paused.
 */
using UnityEngine;

public class NPCAttack : MonoBehaviour
{
	void OnCollisionEnter(Collision collision) {
        if (collision.collider.tag == "Player")
        {
            Player npc = collision.collider.gameObject.GetComponent<Player>();
            if (npc.type == Player.Type.GolfCart)
            {
                return;
            }

            if (npc.leader == true)
            {
                npc.Hit(1);
            }
        }
    }
    void OnCollisionStay(Collision collision)
    {
        if (Game.isPaused())
        {
            return;
        }

        if (collision.collider.tag == "Player")
        {
            Player npc = collision.collider.gameObject.GetComponent<Player>();
            // There is no golf cart check on this path, so a golf cart leader is hit while contact
            // lasts.
            if (npc.leader == true )
            {
                npc.Hit(1);
            }
        }

        
    }
}
