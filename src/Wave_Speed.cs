using UnityEngine;
using QuickPool;

//食物掉落
public class Wave_Speed : MonoBehaviour 
{
	/// <summary>
	/// Falling food: plus_score is good food, f_id its combo id. The hook's bait, a child of the hook,
	/// neither falls nor leaves its hook, and eaten it only hides until Hook_Rope restores it.
	/// </summary>
	public bool plus_score;
	public int f_id;
	public float Speed;
	private float side_speed;
	void OnEnable()
	{
		side_speed = 0;
	}
	void Update()
	{
		if(!StartGame_countdown.Game_Pause && transform.parent==null)
			transform.position += new Vector3(side_speed,-Speed,0)*Time.deltaTime;
	}
	// true knocks it to the left.
	void Hit(bool left)
	{
		if(transform.parent==null)side_speed = left ? -2 : 2;
	}
	void Destory()
	{
		if(transform.parent==null)gameObject.Despawn();
		else
		{
			GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<PolygonCollider2D>().enabled = false;
		}
	}
}
