/*
 * Schedules item and bird spawns for the current level from an itemCheck asset. Awake picks the
 * list entry at the offset of PlayerPrefs "Current_Level" from Level_number and loads its count.
 * Update then tests TimeCheck thresholds in order against Wp.Long_time, rolls against devie at
 * each one and asks Wp to spawn on success. The component disables itself when count runs out or
 * id reaches the last threshold.
 */
using UnityEngine;
//道具刷新位置，依據關卡
public class Item_Spawn : MonoBehaviour 
{
	public Wave_Point Wp;
	public itemCheck item;
	public enum state {Clock,ConRev,Hook,Bird}public state State;
	public int id,number,count,Level_number;
	void Awake()
	{
		switch (State) 
		{
		case state.Clock:
			if( Level_number <= PlayerPrefs.GetInt("Current_Level"))
			{
				// For example, Current_Level 5 with Level_number 3 uses entry 2; when the current
				// level is below Level_number, these fields are left unset.
				number = PlayerPrefs.GetInt("Current_Level") - Level_number;
				count = item.Clock[number].Count;
				enabled = true;
			}

			break;
		case state.ConRev:
			if( Level_number <= PlayerPrefs.GetInt("Current_Level"))
			{
				number = PlayerPrefs.GetInt("Current_Level") - Level_number;
				count = item.ConRev[number].Count;
				enabled = true;
			}
			break;           
		case state.Hook:
			if( Level_number <= PlayerPrefs.GetInt("Current_Level"))
			{
				number = PlayerPrefs.GetInt("Current_Level") - Level_number;
				count = item.Hook[number].Count;
				enabled = true;
			}
			break;
		case state.Bird:
			if( Level_number <= PlayerPrefs.GetInt("Current_Level"))
			{
				number = PlayerPrefs.GetInt("Current_Level") - Level_number;
				count = item.Bird[number].Way;
				enabled = true;
			}
			break;
		}
	}

	void Update () 
	{
		switch (State)
		{
		case state.Clock:
			// Each pass rolls once on threshold id and then moves id on, hit or miss, so each
			// threshold gets a single roll.
			if(Wp.Long_time <item.Clock[number].TimeCheck[id])
			{
		 		// devie[id] sets the odds: a value of 4 gives r = 0 for 25 of the 100 values.
		 		int r = Random.Range(0,100)%item.Clock[number].devie[id];
 				if(r == 0)
				{
					// Speed is read from the end, so Count 3 uses Speed[2], then Speed[1], then
					// Speed[0].
					Wp.Spawn_item(item.Clock[number].Speed[count-1],0);
					count--;
					if(count>0)id += 1;
					else enabled = false;
				}
				else if(id<item.Clock[number].TimeCheck.Length -1) id += 1;
				else enabled = false;

				if(id>=item.Clock[number].TimeCheck.Length -1)enabled = false;
			}
			break;
		
		case state.ConRev:
			if(Wp.Long_time < item.ConRev[number].TimeCheck[id])
			{
				int r = Random.Range(0,100)%item.ConRev[number].devie[id];
				if(r == 0)
				{
					Wp.Spawn_item(item.ConRev[number].Speed[count-1],1);
					count--;
					if(count>0)id += 1;
					else enabled = false;
				}
				else if(id<item.ConRev[number].TimeCheck.Length -1) id += 1;
				else enabled = false;

				if(id>=item.ConRev[number].TimeCheck.Length -1)enabled = false;
			}
			break;
		
		case state.Hook:
			if(Wp.Long_time < item.Hook[number].TimeCheck[id])
			{
 				int r = Random.Range(0,100)%item.Hook[number].devie[id];
				if(r == 0)
				{
					Wp.Spawn_item(item.Hook[number].F_name[count-1],item.Hook[number].eat_chance[count-1]);
					count--;
					if(count>0)id += 1;
					else enabled = false;
				}
				else if(id<item.Hook[number].TimeCheck.Length -1) id += 1;
				else enabled = false;

				if(id>=item.Hook[number].TimeCheck.Length -1)enabled = false;
			}
			break;
		
		case state.Bird:
			if(Wp.Long_time < item.Bird[number].TimeCheck[id])
			{
				int r = Random.Range(0,100)%item.Bird[number].devie[id];
				if(r == 0)
				{
					// A Bird entry spawns a single flock with Way passes and then stops.
					Wp.Bird_spawn(item.Bird[number].Way,item.Bird[number].Speed);
					enabled = false;
				}
				else if(id<item.Bird[number].TimeCheck.Length -1) id += 1;
				else enabled = false;

				if(id>=item.Bird[number].TimeCheck.Length -1)enabled = false;
			}
			break;
		}
	}

}
