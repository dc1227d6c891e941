/*
 * Periodically reactivates the next cloud in Cloud at x -4 with a random height, cycling through
 * the array. The integer Random.Range excludes max, so later gaps run from min to max-1 seconds.
 */
using UnityEngine;

public class Ingame_Cloud : MonoBehaviour 
{
	private float cloud_time;
	public Transform[] Cloud;
	private int Cloud_id;
	public int min=5,max=25;

	void Awake () 
	{
		cloud_time = Random.Range(2,5);
	}
	void LateUpdate()
	{
		if(cloud_time>0)	cloud_time-= Time.deltaTime;
		else 
		{
			Cloud[Cloud_id].gameObject.SetActive(true);
			Cloud[Cloud_id].position = new Vector2(-4f,Random.Range(-0.4f,4.4f));
			cloud_time = Random.Range (min,max);
			if(Cloud_id<Cloud.Length-1) Cloud_id+=1;
			else Cloud_id= 0;
		}
	}
}
