/*
 * Drops a power-up at Speed units per second unless the game is paused.
 */
using UnityEngine;

//道具掉落
public class power_up : MonoBehaviour 
{
	public enum state {Slow_time,Controller_Rev}public state State;
	public float Speed;
	void Update()
	{
		if(!StartGame_countdown.Game_Pause)transform.position += new Vector3(0,-Speed,0)*Time.deltaTime;
	}
}
