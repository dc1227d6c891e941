/*
 * Flies a target bird across the screen in horizontal passes and handles its hits. Update runs a
 * state machine. None picks a random edge and direction. Left and Right fly until the bird passes
 * x ±4.25, then either start another pass by spending way_point or deactivate. RunAway flees after
 * the last hit. Hit lowers Hp and darkens one Hp_UI sprite, then either tints and pauses the bird
 * through a chain of DOTween colour tweens or drops Box and switches to RunAway.
 */
using UnityEngine;
using DG.Tweening;
public class Bird_Controller : MonoBehaviour 
{
	//散彈癟鳥 拿到弟2隻鳥
	public int Hp = 2;
	public int way_point = 2;
	public float speed = 1.0f;
	public SpriteRenderer[] Hp_UI;
	public enum state {None,Left,Right,RunAway}public state State;
	public BoxCollider2D B_col2D;
	public GameObject Box;
	private Color _color=Color.white;
	public LayerMask mask;
	private AudioSource A_source;
	private Spine.Unity.SkeletonAnimator sk_animator;
	private Animator animator;
	void Awake()
	{
		sk_animator = GetComponent<Spine.Unity.SkeletonAnimator>(); 
		animator = GetComponent<Animator>();
		A_source = GetComponent<AudioSource>();
	}
	void Update () 
	{
		switch(State)
		{
		case state.None:
			// Random.Range(0,20)%2 gives 0 for ten of the twenty values, so each edge is equally
			// likely.
			int r_state = Random.Range(0,20)%2;
			if(r_state==0)
			{
				transform.position = new Vector2(-4.25f,Random.Range(-1,3.25f));
				State = state.Right;
			}
			else
			{
				transform.position = new Vector2(4.25f,Random.Range(-1,3.25f));
				speed *= -1;
				State = state.Left;
			}
			break;
		case state.Left:
			transform.localScale=new Vector3(1,transform.localScale.y,transform.localScale.z);
			// speed is a divisor, so larger values fly slower: speed 2 moves 0.5 units per second.
			// Its sign sets the direction, and it is flipped on every pass.
			transform.Translate(new Vector2(Time.deltaTime/speed,0));
			// The collider is off outside x ±2.3, so the bird can only be hit in the middle band.
			if(transform.position.x>2.3f || transform.position.x<-2.3f)
			{
				B_col2D.enabled=false;
				if(transform.position.x<-4.25f)
				{
					if(way_point>0)Next_Way_spawn(true);
					else gameObject.SetActive(false);
				}
			}
			else if(B_col2D.enabled==false)
			{
				B_col2D.enabled=true;
			}
			break;
		case state.Right:
			transform.localScale=new Vector3(-1,transform.localScale.y,transform.localScale.z);
			transform.Translate(new Vector2(Time.deltaTime/speed,0));
			if(transform.position.x<-2.3f || transform.position.x>2.3f)
			{
				B_col2D.enabled=false;
				if(transform.position.x>4.25f)
				{
					if(way_point>0)Next_Way_spawn(false);
					else gameObject.SetActive(false);
				}
			}
			else if(B_col2D.enabled==false)
			{
				B_col2D.enabled=true;
			}
			break;
		case state.RunAway:
			if(speed>0)transform.localScale=new Vector3(-1,transform.localScale.y,transform.localScale.z);
			else transform.localScale=new Vector3(1,transform.localScale.y,transform.localScale.z);
			// After a rightward pass, speed becomes negative, the scale becomes 1 and the bird
			// flees left at 5 units per second; the magnitude of speed no longer matters.
			transform.Translate(new Vector2(Time.deltaTime*5*-transform.localScale.x,0));
			break;
		}
	}
	void Next_Way_spawn(bool left)
	{
		if(left)
		{
			State = state.Right;
			transform.position = new Vector2(-4.25f,Random.Range(-1,3.25f));
			speed *= -1;
		}
		else if(!left)
		{
			State = state.Left;
			transform.position = new Vector2(4.25f,Random.Range(-1,3.25f));
			speed *= -1;		
		}
		way_point--;
	}
	void Hit()
	{
		Hp--;
		// Hp is decremented before indexing, so with Hp 2 the first hit darkens Hp_UI[1] and the
		// second darkens Hp_UI[0].
		Hp_UI[Hp].DOColor(Color.black,0.25f);
		B_col2D.enabled=false;
		A_source.Play();
		if(Hp<=0)
		{
			Instantiate(Box,transform.position,Quaternion.identity);
			animator.SetTrigger("flyout");
			speed *= -3.5f;
			State = state.RunAway;
		}
		else
		{
			DOTween.To(()=>_color,x=>_color=x,new Color(1,0.25f,0.25f),0.5f)
				.OnComplete(Rest_bird)
				.OnUpdate(Set_Update);	
			animator.SetTrigger("afraid");
			// Disabling the component stops Update, which freezes the bird until Complete_bird
			// runs after both tweens (0.5 s to red, 0.35 s back to white). If the bird is outside
			// the middle band, Update turns the re-enabled collider off again on its next frame.
			enabled = false;
		}
	}
	void Set_Update()
	{
		sk_animator.skeleton.SetColor(_color);		
	}
	void Rest_bird()
	{
		DOTween.To(()=>_color,x=>_color=x,Color.white,0.35f)
			.OnComplete(Complete_bird)
			.OnUpdate(Set_Update);
	}
	public void Complete_bird(){enabled = true;B_col2D.enabled=true;}
	void OnPointerUpAsButton()
	{
		Hit();
	}
}
