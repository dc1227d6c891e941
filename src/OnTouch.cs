/*
 * Turns touches into pointer messages: each touch is raycast from this object's Camera, and the 2D
 * collider hit gets OnPointerDown when the touch begins and OnPointerUp when it ends, preceded by
 * OnPointerUpAsButton if it was the last object pressed.
 */
using UnityEngine;

public class OnTouch : MonoBehaviour
{
    private GameObject lastHitObject;

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit;

        for (int i = 0; i < Input.touchCount; i++)
        {
            Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(i).position);
            // RaycastHit2D converts to true only when a collider was hit, so touches that miss
            // send nothing.
            if (hit = Physics2D.Raycast(ray.origin, ray.direction))
            {
                GameObject recipient = hit.transform.gameObject;
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    lastHitObject = recipient;
                    recipient.SendMessage("OnPointerDown");
                }
                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    if (lastHitObject == recipient)
                    {
                        recipient.SendMessage("OnPointerUpAsButton");
                    }

                    recipient.SendMessage("OnPointerUp");
                    lastHitObject = null;
                }
            }
        }
    }
}
