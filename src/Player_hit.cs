/*
 * Tells food it touches which side it is on: Hit gets false when the food is right of this object
 * and true when it is level or to the left.
 */
using UnityEngine;

public class Player_hit : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "food")
        {
           if(transform.position.x < other.transform.position.x)
                other.gameObject.SendMessage("Hit", false, SendMessageOptions.DontRequireReceiver);
           else
                other.gameObject.SendMessage("Hit", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
