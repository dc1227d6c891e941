/*
 * Deactivates its object once it reaches world y -20 or lower.
 */
using UnityEngine;

public class End_Point : MonoBehaviour 
{
	void LateUpdate () 
	{
		if(transform.position.y <= -20)	gameObject.SetActive(false);
	}
}
