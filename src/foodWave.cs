/*
 * A serializable asset holding a list of FW_point wave entries and a list of Level_Check goals;
 * Boss uses each goal's Number as its score target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;//List命名空間
[Serializable]
public class foodWave : ScriptableObject 
{
	[SerializeField]
	public List<FW_point> fw;
	public List<Level_Check> lc;
}
[Serializable]
public class FW_point
{
	//波數設定
	public string Name;
	public int[] f_Name;
	public float[] Speed,L_time;
}
[Serializable]
public class Level_Check
{
	public string Name;
	public int Number;
}
