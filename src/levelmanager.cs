/*
 * An asset with two int arrays, H_Number and Star_save, and no logic.
 */
using UnityEngine;

[System.Serializable]
public class levelmanager : ScriptableObject
{
	public int[] H_Number;
	public int[] Star_save;
}
