/*
 * Controls a ground creature that walks toward a target x, waits under food, jumps to catch it and
 * turns each catch into score shown on a fill bar. Update moves it toward pos_x while
 * StartGame_countdown.Game_Pause is false. FixedUpdate applies its own floor at y -5.4 and
 * gravity, and upward linecasts switch it into Food_wait and trigger Jump. OnTriggerEnter2D
 * changes Score from each food's Wave_Speed data and sets State, which LateUpdate uses to animate
 * food_fake and food_current toward Score divided by the level goal.
 */
using UnityEngine;
using DG.Tweening;
using QuickPool;

//猛禽AI
public class Boss : MonoBehaviour 
{
	public enum ai {None,Left,Right,Food_wait}public ai AI;
	public Spine.Unity.SkeletonAnimation Boss_sk;
	public float Score=0;
	public AudioSource A_source;
	public AudioClip G_food,B_food,Jump_audio;
	public Wave_Point wp;
	public GameObject[] food_eat_eff;
	private enum state {None,score_up,score_down}private state State;
	public LayerMask mask;
	public UnityEngine.UI.Image food_current,food_fake;
	public bool groud,AI_move,AI_Stop;
	private Rigidbody2D rigi2D;
	public float pos_x,jump_wait_time = 0.5f,f_UI_wait = 1;
	private RaycastHit2D hit2D;
	public RaycastHit2D[] hit2D_food_Complete = new RaycastHit2D[3];
	private RaycastHit2D hit2D_food_check;
	private float Speed = 10;
	public Color bf_hit = Color.white;
	void Awake()
	{
		rigi2D = GetComponent<Rigidbody2D>();
		jump_wait_time = Random.Range(0.25f,0.5f);
	}
	void Update()
	{
		if(!StartGame_countdown.Game_Pause)
		{
			switch(AI)
			{
			case ai.None:
				jump_wait_time = 0.5f;
				// A pos_x of 0 means no target. For example, pos_x 1 with the creature at x -0.5
				// picks Right.
				if(pos_x!=0)
				{
					if(pos_x<transform.position.x)AI = ai.Left;
					else if(pos_x>transform.position.x)AI = ai.Right;
				}
				break;
			case ai.Right:
				transform.localScale=Vector3.one;
				// It steps 1/Speed, 0.1 units per frame and only while grounded, so walking speed
				// follows the frame rate.
				if(groud)transform.position += new Vector3(1/(Speed),0,0);
				else transform.position += new Vector3(0,0,0); 
				break;
			case ai.Left:
				transform.localScale=new Vector3(-1,1,1);
				if(groud)transform.position += new Vector3(1/-(Speed),0,0);
				else transform.position += new Vector3(0,0,0);
				break;
			}
			// Clamping to ±2.25 also resets AI to None, so a new direction is chosen from pos_x.
			if(transform.position.x>2.25f)
			{
				transform.position = new Vector2(2.25f,transform.position.y);
				AI = ai.None;
			}
			else if(transform.position.x<-2.25f)
			{
				transform.position = new Vector2(-2.25f,transform.position.y);
				AI = ai.None;
			}
		}	
	}
	void FixedUpdate()
	{
		if(transform.position.y<-5.4f)
		{
			// The first physics step below -5.4 lands the creature and rolls a new 0.25 to 0.5 s
			// jump delay; later steps pin it to the floor.
			if(!groud)
			{
				jump_wait_time = Random.Range(0.25f,0.5f);
				groud = true;
			}
			else transform.position = new Vector2(transform.position.x,-5.4f);
		}
		else
		{	
			groud = false;
			// Subtracting (velocity.x, 0.2) zeroes horizontal velocity and adds 0.2 downward each
			// physics step, which acts as gravity.
			rigi2D.velocity -= new Vector2(rigi2D.velocity.x,0.2f);
		}
		if(!StartGame_countdown.Game_Pause)
		{
			hit2D = Physics2D.Linecast(new Vector2(transform.position.x,transform.position.y),new Vector2(transform.position.x,transform.position.y+3),mask);
			Debug.DrawLine (new Vector2(transform.position.x,transform.position.y+1),  new Vector2(transform.position.x,transform.position.y+3));
			if(hit2D.collider!=null)	AI = ai.Food_wait;
			// Three rays 0.25 apart keep it waiting while food is anywhere above it; when all
			// three miss, it clears pos_x and goes idle. Inside FixedUpdate, Time.deltaTime is the
			// fixed step, so the jump delay counts in seconds.
			if(AI == ai.Food_wait)
			{
				hit2D_food_Complete[0] = Physics2D.Linecast(new Vector2(transform.position.x-0.25f,transform.position.y),new Vector2(transform.position.x-0.25f,transform.position.y+3),mask);
				hit2D_food_Complete[1] = Physics2D.Linecast(new Vector2(transform.position.x,transform.position.y),new Vector2(transform.position.x,transform.position.y+3),mask);
				hit2D_food_Complete[2] = Physics2D.Linecast(new Vector2(transform.position.x+0.25f,transform.position.y),new Vector2(transform.position.x+0.25f,transform.position.y+3),mask);
				if(hit2D_food_Complete[0].collider==null && hit2D_food_Complete[1].collider==null && hit2D_food_Complete[2].collider==null)
				{
					pos_x =0;
					AI = ai.None;
				}
				else if(jump_wait_time>0)jump_wait_time-=Time.deltaTime;
				else if(groud)Jump();
			}
		}
	}
	void Jump()
	{
		if(groud)
		{
			A_source.clip = Jump_audio;
			A_source.Play();
			rigi2D.velocity = new Vector2(rigi2D.velocity.x,+4);
		}
	}
	void LateUpdate()
	{
		switch(State)
		{
		case state.None:
			if(f_UI_wait!=1)f_UI_wait=1;
			break;
		case state.score_down:
			// The bar falls at 0.4 of its length per second until it reaches the new Score ratio.
			// Score is a float, so the ratio is not integer division.
			if(food_fake.fillAmount>=Score/wp.fw.lc[wp.Level].Number)
			{
				food_current.fillAmount=food_fake.fillAmount -= Time.deltaTime/2.5f;
			}
			else State = state.None;
			break;
		case state.score_up:
			// f_UI_wait delays each rise by one second, and state None restores it to 1 before the
			// next rise.
			if(f_UI_wait<=0)
			{
				if(food_current.fillAmount <= food_fake.fillAmount)
				{
					food_current.fillAmount += Time.deltaTime/2.5f;
				}
				else
				{
					food_current.fillAmount = food_fake.fillAmount;
					State = state.None;
				}
			}
			else f_UI_wait -= Time.deltaTime;
			break;
		}
	}
	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.tag=="food")
		{
			other.SendMessage("f_Rotate",SendMessageOptions.DontRequireReceiver);
			if(other.GetComponent<Wave_Speed>().plus_score==false)
			{
				A_source.clip = B_food;
				A_source.Play();
				// The creature fades toward light red over 0.5 s, and Boss_Rest_Color snaps it
				// back to white when the tween ends.
				DOTween.To(()=>bf_hit,x=>bf_hit=x,new Color(1,0.6f,0.6f),0.5f)
					.OnUpdate(Boss_Color_Update)
					.OnComplete(Boss_Rest_Color);
				if(Score<=0)Score=0;
				else 
				{
					// Ten of the thirty values give 0, so bad food costs 1 point one time in three
					// and 2 points otherwise, and Score never goes below zero.
					int r = Random.Range(0,30)%3;
					if(r == 0)Score-=1;
					else Score -= 2;
					if(Score<0)Score=0;
					State = state.score_down;
				}
			}
			else if(other.GetComponent<Wave_Speed>().plus_score==true)
			{
				A_source.clip = G_food;
				A_source.Play();
				// Good food only scores while Score is below the level's Number goal. f_id 99 is
				// worth 1 point and other food is worth 2.
				if(Score<wp.fw.lc[wp.Level].Number)
				{				
					if(other.GetComponent<Wave_Speed>().f_id == 99)	Score+=1;
					else Score += 2;
					State = state.score_up;
					food_fake.fillAmount = Score/wp.fw.lc[wp.Level].Number;
					if(Score>wp.fw.lc[wp.Level].Number)Score=wp.fw.lc[wp.Level].Number;
				}
			}
			// This picks index 0 or 1, so food_eat_eff needs at least two entries.
			int r_eat = Random.Range(0,20)%2;
			food_eat_eff[r_eat].Spawn(new Vector2(transform.position.x,transform.position.y+0.5f),Quaternion.identity);
			other.SendMessage("Destory",SendMessageOptions.DontRequireReceiver);
		}	
	}
	void Boss_Rest_Color()
	{
		bf_hit = Color.white;
		Boss_sk.skeleton.SetColor(bf_hit);
	}
	void Boss_Color_Update()
	{
		Boss_sk.skeleton.SetColor(bf_hit);
	}
}
