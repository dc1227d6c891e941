/*
 * Lowers a baited hook from its anchor, sweeps it sideways, drops it deeper and reels it up.
 * Update walks through Down, LeftRight, FSpeed_Down, Fake_Check and Upward. Every rope change goes
 * through hook_move, which keeps the line end and the Hook object at rope_Length. FixedUpdate may
 * set fake_up while a Player who is not on the ground is near the bait; Fake_Check then lifts the
 * hook to -7 and drops it again. Once fully raised, the object despawns to its pool.
 */
using UnityEngine;
using QuickPool;

// 魚勾魚鉤自動動畫
public class Hook_Rope : MonoBehaviour 
{
	public enum state {Down,LeftRight,FSpeed_Down,Fake_Check,Upward}public state State;
	public LineRenderer line_ren;
	public Transform Hook,food;
	public LayerMask mask;
	private float rope_Length;
	public float down_limited=9,fake_check;
	private Collider2D col2D;
	private int rope_leftandright = 1;
	public float wait_time = 5;
	private float fake_time = 1;
	public int chance = 1;
	private bool fake_up;

	void Awake()
	{
		wait_time = Random.Range(2f,5f);
		fake_time = Random.Range(0.5f,1.5f);
	}
	// Use this for initialization
	void OnEnable () 
	{
		// These are reset on every enable, so each reuse gets fresh random timers and visible,
		// collidable bait.
		wait_time = Random.Range(2f,5f);
		fake_time = Random.Range(0.5f,1.5f);
		State = state.Down;
		fake_up = false;
		food.GetComponent<SpriteRenderer>().enabled=true;
		food.GetComponent<PolygonCollider2D>().enabled=true;
	}
	void Update () 
	{
		switch(State)
		{
		case state.Down:
			if(line_ren.GetPosition(1).y>-2)hook_move (-1);
			else 
			{
				int r = Random.Range(0,20)%2;
				if(r==0)rope_leftandright=1;
				else rope_leftandright=-1;
				State = state.LeftRight;
			}
			break;
		case state.LeftRight:
			if(food.GetComponent<PolygonCollider2D>().enabled==false)
			{
				food.GetComponent<PolygonCollider2D>().enabled=true;
			}
			if(transform.position.x>2.45f)rope_leftandright = -1;
			else if(transform.position.x<-1.9f)rope_leftandright = 1;
			transform.Translate(new Vector2(rope_leftandright*Time.deltaTime,0));
			if(wait_time>0)wait_time-=Time.deltaTime;
			else 
			{
				State = state.FSpeed_Down;
				wait_time = Random.Range(2f,4f);
			}
			break;
		case state.FSpeed_Down:
			// The hook drops five times faster here, down to -down_limited (9 by default).
			if(line_ren.GetPosition(1).y>-down_limited)hook_move (-5);
			else State = state.Fake_Check;
			break;
		case state.Fake_Check:
			if(!fake_up)
			{
				if(wait_time>0)wait_time-=Time.deltaTime;
				else State = state.Upward;
			}
			else
			{
				if(line_ren.GetPosition(1).y<-7)hook_move(5);
				else
				{
					if(fake_time>0)fake_time-=Time.deltaTime;
					else
					{
						// The hook only returns to the drop if the bait is still shown; hidden
						// bait sends it up.
						if(food.GetComponent<SpriteRenderer>().enabled)
						{
							fake_up=false;
							food.GetComponent<PolygonCollider2D>().enabled = true;
							State = state.FSpeed_Down;
						}
					}
				}
			}
			if(food.GetComponent<SpriteRenderer>().enabled==false)	State = state.Upward;
			break;
		case state.Upward:
			if(line_ren.GetPosition(1).y<0)hook_move (5);
			else  gameObject.Despawn();
			break;
		}
	}
	void FixedUpdate()
	{
		// fake_time is not refilled after a lift, so a hook fakes at most once per enable.
		if(State == state.Fake_Check&& fake_time>0)
		{
			col2D = Physics2D.OverlapCircle(food.position,1,mask);
			if(col2D!=null&&col2D.tag=="Player"&& col2D.GetComponent<Player>().ground == false)
			{
				// chance sets the odds and must be at least 1. For example, chance 4 gives r = 0
				// for 25 of the 100 values.
				int r = Random.Range(0,100)%chance;
				if(r==0)fake_up=true;
			}
		}
	}
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere (food.transform.position, 1);
	}
	void hook_move(float speed)
	{
		// rope_Length goes negative as the hook lowers, and the states read it back through
		// GetPosition(1).
		rope_Length += Time.deltaTime * speed;
		line_ren.SetPosition(1,new Vector3(0,rope_Length,0));
		Hook.transform.position = new Vector3(transform.position.x,transform.position.y + rope_Length-0.08f,-1);
	}
}
