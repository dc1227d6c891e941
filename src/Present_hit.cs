/*
 * Forwards present contacts as Hit, passing true while the player is airborne for a higher launch.
 */
using UnityEngine;

public class Present_hit : MonoBehaviour {

    public Player player;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Present")
        {
            other.SendMessage("Hit", !player.ground, SendMessageOptions.DontRequireReceiver);
        }
    }
}
