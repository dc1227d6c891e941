using UnityEngine;

//猛禽AI 食物位置
public class Boss_AI_Check : MonoBehaviour 
{
	/// <summary>
	/// A trigger across the top of the play area: good food entering it gives the boss its target x.
	/// </summary>
	public Boss boss;
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag=="food" && other.GetComponent<Wave_Speed>().plus_score)boss.pos_x = other.transform.position.x;
	}
}
