/*
 * An asset holding per-level spawn tables for Item_Spawn, where Clock and ConRev share
 * Clock_Chance. Item_Spawn reads TimeCheck and devie by id, and reads Speed, F_name and eat_chance
 * by count-1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class itemCheck : ScriptableObject //表單轉資料夾
{
	public	List<Clock_Chance> Clock;
	public	List<Clock_Chance> ConRev;
	public	List<Hook_Chance> Hook;
	public List<Bird_Chance> Bird;

}
[Serializable]
public class Clock_Chance
{
	public string Name;
	public int   Level,Count;
	public float[]  Speed;
	public int[]    TimeCheck,devie;
}
[Serializable]
public class Hook_Chance
{
	public string Name;
	public int   Level,Count;
	public int[]   eat_chance;
	public int[]   F_name,TimeCheck,devie;
}
[Serializable]
public class Bird_Chance
{
	public string Name;
	public int   Level,Way;
	public float Speed;
	public int[]   TimeCheck,devie;
}
