/*
 * Drives the player character of a falling-food catching game. Each frame it reads keyboard axis
 * and accelerometer tilt to move and flip the Spine skeleton within x ±2.25, and FixedUpdate
 * applies its own gravity and ground check. LateUpdate animates a score bar and three star
 * markers. Trigger contacts with food change Score, Total_score and a same-id combo, while
 * power-ups start timed slow-time or reversed-control modes. At the end of a round, Game_Complete
 * pauses play, shows a closing character and, after its animation, decides win or loss, saves
 * progress to PlayerPrefs and tweens in the result panel.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;
using Spine;
using QuickPool;

public class Player : MonoBehaviour {
    private SkeletonAnimation player_sk;
    private Rigidbody2D rigi2D;
    /// <summary>
    /// Drives the score bar animation in LateUpdate: score_up fills food_current toward food_fake
    /// after a delay, score_down drains both toward Score's ratio, and None idles.
    /// </summary>
    private enum state
    {
        None,
        score_up,
        score_down,
    };
    /// <summary>
    /// Level score kept as a float so Score / target gives a fraction for the bar; OnTriggerEnter2D
    /// keeps it between 0 and the level target.
    /// </summary>
    public float Score;
    /// <summary>
    /// Running sum of every good food's combo points, not capped by the level target;
    /// WinGameUI_OnComplete counts up to it.
    /// </summary>
    public int Total_score;
    public Image food_current;
    /// <summary>
    /// food_fake jumps straight to the new fill on a score gain and food_current trails it in
    /// LateUpdate; on a drain both move together.
    /// </summary>
    public Image food_fake;
    private state State;
    public Wave_Point wp;
    /// <summary>
    /// Divisor for ground movement: 5 normally and -5 during control reversal, which flips the sign
    /// of each step.
    /// </summary>
    private float Speed = 5.0f;
    private int id;
    /// <summary>
    /// Index into Combo_point for the current same-id streak; 0 at the start of a streak.
    /// </summary>
    private int Combo;
    public int[] Combo_point;
    public Image Combo_UI;
    public Animator Combo_text;
    public Sprite[] Combo_Sprite;
    /// <summary>
    /// Seconds left before food_current starts filling; reset to 1 whenever State is None.
    /// </summary>
    private float f_UI_wait;
    public Image star_1;
    public Animator star1_anim;
    public Image star_2;
    public Animator star2_anim;
    public Image star_3;
    public Animator star3_anim;
    private float Move;
    public bool ground;
    /// <summary>
    /// Count of stars lit, 0 to 3; it also indexes star_image, and plus one it becomes the saved
    /// rating.
    /// </summary>
    public int star_unlock;
    /// <summary>
    /// Seconds left for each timed power-up; both restart at 7 on pickup.
    /// </summary>
    private float slow_time_time = 7f;
    private float con_rev_time = 7f;
    public AudioSource A_source;
    public AudioSource background_source;
    public AudioClip G_food;
    public AudioClip B_food;
    public AudioClip S_conrev;
    public AudioClip S_time;
    public AudioClip Jump_audio;
    public AudioClip lock_time;
    public AudioClip end_char_apper;
    public AudioClip Win;
    public AudioClip Lose;
    public AudioClip[] end_game_talk;
    public AudioSource star_source;
    public GameObject Star_anim;
    public RectTransform G_Complete_UI;
    public RectTransform G_Lose_UI;
    public Text Win_text;
    public Text Lose_text;
    public Image Lvl_star;
    public Sprite[] star_image;
    public GameObject Background;
    private bool slow_time, con_rev;
    public bool star_animation_start;
    public Text High_score;
    public levelmanager lvl_manger;
    public Spine.Unity.SkeletonAnimation complete_sk;
    public Spine.Unity.Modules.SkeletonGhost sk_ghost;
    public Boss boss;
    public GameObject[] food_eat_eff;
    public bool Level_Up = true;
    /// <summary>
    /// Each entry packs a spawn box for a win star: x..y is the horizontal range and z..w the
    /// vertical range.
    /// </summary>
    public Vector4[] win_star_pos;
    public float count_score;
    Default_UI Def_script;
    public Color bf_hit = Color.white;
    private void Awake()
    {
        rigi2D = GetComponent<Rigidbody2D>();
        player_sk = GetComponent<SkeletonAnimation>();

        // On the level whose number equals wp.fw.fw.Count the star row is hidden; elsewhere the
        // same test switches to the boss comparison and skips star unlocks.
        if (PlayerPrefs.GetInt("Current_Level") == wp.fw.fw.Count)
        {
            star_1.gameObject.SetActive(false);
            star_2.gameObject.SetActive(false);
            star_3.gameObject.SetActive(false);
        }

        // Def_script stays null when no object tagged DF exists.
        if (GameObject.FindGameObjectWithTag("DF"))
            Def_script = GameObject.FindGameObjectWithTag("DF").GetComponent<Default_UI>();
    }
	// Update is called once per frame
	void Update ()
    {
        if (!StartGame_countdown.Game_Pause)
        {
            // Keyboard and tilt input are applied one after the other, so both can move the player
            // in the same frame.
            if (Input.GetAxis("Horizontal") > 0)
                transform.localScale = Vector3.one;
            else if (Input.GetAxis("Horizontal") < 0)
                transform.localScale = new Vector3(-1, 1, 1);

            if (slow_time)
            {
                // Only ground movement uses Speed, so control reversal affects ground steps, while
                // in the air the step is input / 20. Slow time doubles each per-frame step.
                // Example: full right on the ground with Speed 5 moves 0.2 units a frame, 0.4 in
                // slow time and -0.2 while reversed.
                if (ground)
                    Move = Input.GetAxis("Horizontal") / Speed * 2;
                else
                    Move = Input.GetAxis("Horizontal") / 20 * 2;
            }
            else
            {
                if (ground)
                    Move = Input.GetAxis("Horizontal") / Speed;
                else
                    Move = Input.GetAxis("Horizontal") / 20;
            }
            // Steps are applied per frame, not scaled by deltaTime.
            transform.position += new Vector3(Move, 0, 0);

            if (Input.GetKeyDown(KeyCode.Space))
                Jump();

            // Tilt past 0.1 either way flips facing; smaller tilt still moves the player below.
            if (Input.acceleration.x > 0.1f)
                transform.localScale = Vector3.one;
            else if (Input.acceleration.x < -0.1f)
                transform.localScale = new Vector3(-1, 1, 1);

            if (slow_time)
            {
                if (ground)
                    Move = Input.acceleration.x / Speed * 2;
                else
                    Move = Input.acceleration.x / 20 * 2;
            }
            else
            {
                if (ground)
                    Move = Input.acceleration.x / Speed;
                else
                    Move = Input.acceleration.x / 20;
            }
            transform.position += new Vector3(Move, 0, 0);

            if (con_rev)
            {
                // Counts down only while the game is not paused. At zero, the tint, animation and
                // Speed return to normal and the timer rearms to 7.
                if (con_rev_time > 0)
                    con_rev_time -= Time.deltaTime;
                else if (con_rev_time <= 0)
                {
                    con_rev = false;
                    con_rev_time = 7;
                    player_sk.Skeleton.SetColor(Color.white);
                    player_sk.AnimationState.SetAnimation(0, "normal", true);
                    Speed = 5;
                }
            }
        }
        // The clamp runs even while paused, keeping x within ±2.25.
        if (transform.position.x > 2.25f)
        {
            transform.position = new Vector2(2.25f, transform.position.y);
        }
        else if (transform.position.x < -2.25f)
        {
            transform.position = new Vector2(-2.25f, transform.position.y);
        }
    }
    private void FixedUpdate()
    {
        // Custom floor at y -5.4: the first fixed step below it only sets ground, and later steps
        // pin y to the floor. Above it, ground clears, and the subtraction zeroes x velocity and
        // lowers y velocity by 0.2 per step (0.4 in slow time).
        if(transform.position.y < -5.4f)
        {
            if(ground)
                transform.position = new Vector2(transform.position.x, -5.4f);
            else
                ground = true;
        }
        else
        {
            ground = false;
            if (slow_time)
                rigi2D.velocity -= new Vector2(rigi2D.velocity.x, 0.4f);
            else
                rigi2D.velocity -= new Vector2(rigi2D.velocity.x, 0.2f);
        }
        
    }
    private void LateUpdate()
    {

        // Uses scaled deltaTime, so with timeScale at 0.5 the 7 seconds of slow time last about 14
        // real seconds; on expiry the time scale, ghosting and background loop are reset.
        if (slow_time)
        {
            if (slow_time_time > 0)
                slow_time_time -= Time.deltaTime;
            else
            {
                background_source.Stop();
                slow_time = false;
                sk_ghost.ghostingEnabled = false;
                Time.timeScale = 1f;
            }
        } 

        switch(State)
        {
            case state.None:
                if (f_UI_wait != 1)
                {
                    f_UI_wait = 1;
                }
                break;
            case state.score_down:
                // Drains at 0.4 fill per second until food_fake drops under the current Score
                // ratio. Stars go dark one at a time from the top as the fill falls under 0.85,
                // 0.7 and 0.55.
                if (food_fake.fillAmount >= (Score / wp.fw.lc[wp.Level].Number))
                {
                    food_current.fillAmount = food_fake.fillAmount -= Time.deltaTime / 2.5f;

                    if(food_fake.fillAmount <= 0.55f && star_unlock == 1)
                    {
                        star_1.color = Color.black;
                        star_unlock = 0;
                    }
                    else if(food_fake.fillAmount <= 0.7f && star_unlock == 2)
                    {
                        star_2.color = Color.black;
                        star_unlock = 1;
                    }
                    else if (food_fake.fillAmount < 0.85f && star_unlock == 3)
                    {
                        star_3.color = Color.black;
                        star_unlock = 2;
                    }

                }
                else
                    State = state.None;
                break;

            case state.score_up:
                // Waits f_UI_wait (one second from the None state) before filling, then raises
                // food_current by 0.4 per second and snaps it to food_fake once it passes.
                if (f_UI_wait <= 0)
                {
                    if (food_current.fillAmount <= food_fake.fillAmount)
                    {
                        food_current.fillAmount += Time.deltaTime / 2.5f;
                    }
                    else
                    {
                        food_current.fillAmount = food_fake.fillAmount;
                        State = state.None;
                    }
                }
                else
                {
                    f_UI_wait -= Time.deltaTime;
                }
                break;
            
        }
        
        

        // Set by WinGameUI_OnComplete; spawns one pooled star per win_star_pos box with a random
        // start delay of up to 0.5 s, then clears itself so the burst runs once.
        if(star_animation_start)
        {
            star_source.Play();
            for(int i = 0; i <win_star_pos.Length; i++)
            {
                GameObject temp = Star_anim.Spawn(new Vector2(UnityEngine.Random.Range(win_star_pos[i].x, win_star_pos[i].y), UnityEngine.Random.Range(win_star_pos[i].z, win_star_pos[i].w)), Quaternion.identity);
                temp.SendMessage("anim_start", UnityEngine.Random.Range(0f, 0.5f), SendMessageOptions.DontRequireReceiver);
            }

            star_animation_start = false;
        }
    }

    /// <summary>
    /// OnComplete handler for the hit-flash tween: restores white, or the green reversal tint if
    /// control reversal is still on.
    /// </summary>
    private void Player_Rest_Color()
    {
        if (!con_rev)
        {
            bf_hit = Color.white;
            player_sk.skeleton.SetColor(bf_hit);
        }
        else
            player_sk.skeleton.SetColor(new Color(0.35f, 0.85f, 0.6f));

    }

    /// <summary>
    /// OnUpdate handler that applies the tweened bf_hit colour on each tween step.
    /// </summary>
    void Player_Color_Update()
    {
        player_sk.skeleton.SetColor(bf_hit);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "food")
        {
            other.SendMessage("f_Rotate", SendMessageOptions.DontRequireReceiver);

            // Bad food breaks the combo, hides the combo UI and flashes the skeleton reddish for
            // 0.5 s. It takes one point off Score unless Score is already 0, which starts the
            // drain animation.
            if (other.GetComponent<Wave_Speed>().plus_score == false)
            {
                A_source.clip = B_food;
                A_source.Play();
                Combo = 0;
                Combo_text.SetInteger("Combo", Combo);
                id = 0;
                Combo_UI.enabled = false;
                Combo_text.GetComponent<MeshRenderer>().enabled = false;

                DOTween.To(() => bf_hit, x => bf_hit = x, new Color(1f, 0.6f, 0.6f), 0.5f).OnUpdate(Player_Color_Update).OnComplete(Player_Rest_Color);

                if (Score <= 0)
                    Score = 0;
                else
                {
                    Score--;
                    State = state.score_down;

                }
            }
            else if(other.GetComponent<Wave_Speed>().plus_score == true)
            {
                // f_id 0 leaves the combo alone. A repeat of the last id raises Combo up to
                // Combo_point.Length - 1, and the loop only shows Combo_point[Combo]. A new id
                // other than 99 starts a fresh streak at 0 and shows Combo_Sprite[id - 1], so ids
                // start at 1; id 99 keeps the current streak.
                if(other.GetComponent<Wave_Speed>().f_id != 0)
                {
                    if (other.GetComponent<Wave_Speed>().f_id == id)
                    {
                        if (Combo_point.Length - 1 > Combo)
                        {
                            Combo++;

                            for( int i = 1; i<Combo_point.Length;i++)
                            {
                                if (Combo == i)
                                {
                                    Combo_text.GetComponent<MeshRenderer>().enabled = true;
                                    Combo_text.SetInteger("Combo", Combo_point[i]);
                                }
                            }

                           
                        }
                           
                    }
                    else
                    {
                        if(other.GetComponent<Wave_Speed>().f_id != 99)
                        {
                            id = other.GetComponent<Wave_Speed>().f_id;
                            Combo = 0;
                            Combo_text.SetInteger("Combo", Combo);
                            Combo_UI.sprite = Combo_Sprite[id - 1];
                            if (Combo_UI.enabled == false)
                                Combo_UI.enabled = true;
                            Combo_text.GetComponent<MeshRenderer>().enabled = false;
                        }

                    }

                }

                A_source.clip = G_food;
                A_source.Play();

                // Example with Combo_point {1, 2, 3}: four foods of one new id score 1, 2, 3 and
                // 3, since Combo stops at 2.
                Total_score += Combo_point[Combo];

                // Score grows only while below the target and is clamped to it afterwards;
                // Total_score keeps counting past it.
                if (Score < wp.fw.lc[wp.Level].Number)
                {

                    Score += Combo_point[Combo];
                    State = state.score_up;
              
                    food_fake.fillAmount = Score / wp.fw.lc[wp.Level].Number;

                    // Independent ifs let one gain light several stars in order as the fill
                    // crosses 0.55, 0.7 and 0.85; this is skipped on the boss comparison level.
                    if (PlayerPrefs.GetInt("Current_Level") != wp.fw.fw.Count)
                    {
                        if (food_fake.fillAmount >= 0.55f && star_unlock == 0)
                        {
                            star_1.color = Color.white;
                            star1_anim.enabled = true;
                            star_1.GetComponent<AudioSource>().Play();
                            star_unlock = 1;
                        }
                        if (food_fake.fillAmount >= 0.7f && star_unlock == 1)
                        {
                            star_2.color = Color.white;
                            star2_anim.enabled = true;
                            star_2.GetComponent<AudioSource>().Play();
                            star_unlock = 2;

                        }
                        if (food_fake.fillAmount >= 0.85f && star_unlock == 2)
                        {
                            star_3.color = Color.white;
                            star3_anim.enabled = true;
                            star_3.GetComponent<AudioSource>().Play();
                            star_unlock = 3;

                        }
                    }
                 

                    if (Score > wp.fw.lc[wp.Level].Number)
                        Score = wp.fw.lc[wp.Level].Number;
                }
            }
            // Yields 0 or 1, so food_eat_eff needs two entries.
            int temp = UnityEngine.Random.Range(0, 20) % 2;
            food_eat_eff[temp].Spawn(new Vector2(transform.position.x, transform.position.y + 0.5f), Quaternion.identity);
            other.SendMessage("Destory", SendMessageOptions.DontRequireReceiver);
        }

        // Both power-ups last 7 seconds. Slow time halves Time.timeScale and doubles move steps
        // and fall rate; reversal sets Speed to -5 and tints the skeleton. The pickup returns to
        // its pool.
        if (other.tag == "PowerUp")
        {
            switch (other.GetComponent<power_up>().State)
            {
                case power_up.state.Slow_time:
                    sk_ghost.ghostingEnabled = true;
                    A_source.clip = S_time;
                    slow_time = true;
                    slow_time_time = 7;
                    Time.timeScale = 0.5f;
                    background_source.clip = lock_time;
                    background_source.Play();
                    break;
                case power_up.state.Controller_Rev:
                    A_source.clip = S_conrev;

                    player_sk.Skeleton.SetColor(new Color(0.35f, 0.85f, 0.6f));
                    player_sk.AnimationState.SetAnimation(0, "poision", true);

                    con_rev = true;
                    con_rev_time = 7;
                    Speed = -5;
                break;
            }
            A_source.Play();
            PoolsManager.Despawn(other.gameObject);
        }
    }
    /// <summary>
    /// Jumps only from the ground; slow time uses 5.7 instead of 4 against the doubled fall rate.
    /// </summary>
    public void Jump()
    {
        if(ground == true)
        {
            Move = 0;
            A_source.clip = Jump_audio;
            A_source.Play();
            if(slow_time)
                rigi2D.velocity = new Vector2(rigi2D.velocity.x, 5.7f);
            else
                rigi2D.velocity = new Vector2(rigi2D.velocity.x, 4);
            
        }
    }
    /// <summary>
    /// Pauses play and shows the closing character with random skin 0 or 1. After a second it plays
    /// the matching talk clip, and when the character's animation completes it runs talk_end_wait
    /// to decide the result.
    /// </summary>
    private void Game_Complete()
    {
        Def_script .my_admob.Ad_Show();

        StartGame_countdown.Game_Pause = true;
        complete_sk.gameObject.SetActive(true);

        A_source.clip = end_char_apper;
        A_source.Play();

        int rand = UnityEngine.Random.Range(0, 20) % 2;

        // star_image is indexed by star_unlock, so it needs four sprites for 0 to 3 stars.
        if (PlayerPrefs.GetInt("Current_Level") == wp.fw.fw.Count)
        {
            Lvl_star.enabled = false;
        }
        else if(PlayerPrefs.GetInt("Current_Level") != wp.fw.fw.Count)
            Lvl_star.sprite = star_image[star_unlock];

        switch (rand)
        {
            case 0:
                complete_sk.Skeleton.SetSkin("PC");
                break;
            case 1:
                complete_sk.Skeleton.SetSkin("SE");
                break;
        }

        StartCoroutine(talk_Sound(rand));

        complete_sk.AnimationState.Complete += delegate {
            StartCoroutine(talk_end_wait());
        };
    }

    IEnumerator talk_Sound(int get_number)
    {
        yield return new WaitForSeconds(1);
        GameObject.FindGameObjectWithTag("DF").GetComponent<Default_UI>().Sound_Stop();
        A_source.clip = end_game_talk[get_number];
        A_source.Play();
    }

    /// <summary>
    /// Normal levels are won at a fill of 0.5 or more, so a win can have zero stars, since the
    /// first lights at 0.55. On the boss comparison level a fill at least equal to the boss's wins,
    /// ties included, and always rates 3 stars.
    /// </summary>
    IEnumerator talk_end_wait()
    {
        yield return new WaitForSeconds(2);
        if (PlayerPrefs.GetInt("Current_Level") != wp.fw.fw.Count)
        {
            if (food_fake.fillAmount >= 0.5f)
            {
                WinGame_Call();

                G_Complete_UI.DOScale(Vector3.one, 0.75f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(WinGameUI_OnComplete);
            }

            else
            {
                LoseGame_Call();
                G_Lose_UI.DOScale(Vector3.one, 0.75f).SetDelay(0.5f).SetEase(Ease.OutBack).OnStart(LoseGameUI_OnStart);
            }
               
        }

        else if (PlayerPrefs.GetInt("Current_Level") == wp.fw.fw.Count)
        {
            if (food_fake.fillAmount >= boss.food_fake.fillAmount)
            {
                star_unlock = 3;
                    WinGame_Call();
                    G_Complete_UI.DOScale(Vector3.one, 0.75f).SetDelay(0.5f).SetEase(Ease.OutBack).OnComplete(WinGameUI_OnComplete);
                }
                else if(food_fake.fillAmount < boss.food_fake.fillAmount)
                {
                LoseGame_Call();
                G_Lose_UI.DOScale(Vector3.one, 0.75f).SetDelay(0.5f).SetEase(Ease.OutBack).OnStart(LoseGameUI_OnStart);
            }
        }
    }

    /// <summary>
    /// Saves progress. temp_House_Num moves on when this level is the next H_Number entry. Any
    /// level listed in H_Number leaves Level_Up false, so temp_Level_Num is not advanced. Otherwise
    /// temp_Level_Num becomes the current level + 1, provided it is below Star_save.Length and not
    /// ahead of the current level.
    /// </summary>
    void WinGame_Call()
    {
        if ((PlayerPrefs.GetInt("temp_House_Num") < lvl_manger.H_Number.Length) && (lvl_manger.H_Number[PlayerPrefs.GetInt("temp_House_Num")] == PlayerPrefs.GetInt("Current_Level")))
        {
            PlayerPrefs.SetInt("temp_House_Num", PlayerPrefs.GetInt("temp_House_Num") + 1);
        }
        for (int i = 0; i < lvl_manger.H_Number.Length; i++)
        {
            if (lvl_manger.H_Number[i] == PlayerPrefs.GetInt("Current_Level"))
            {
                Level_Up = false;
            }
        }
        if (Level_Up == true)
        {
            if ((PlayerPrefs.GetInt("temp_Level_Num") < lvl_manger.Star_save.Length) && PlayerPrefs.GetInt("temp_Level_Num") <= PlayerPrefs.GetInt("Current_Level"))
            {
                PlayerPrefs.SetInt("temp_Level_Num", PlayerPrefs.GetInt("Current_Level") + 1);
            }
        }
        // Stores stars + 1 and only ever raises it. Example: 2 stars on level 3 writes Lvl3 = 3
        // when the stored value is under 3.
        if (PlayerPrefs.GetInt("Lvl" + PlayerPrefs.GetInt("Current_Level")) < (star_unlock + 1))
        {
            PlayerPrefs.SetInt("Lvl" + PlayerPrefs.GetInt("Current_Level"), star_unlock + 1);
        }
        Background.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 0.9f);
        Win_text.text = "Level " + PlayerPrefs.GetInt("Current_Level").ToString() + " Complete";
        Background.SetActive(true);
        G_Complete_UI.gameObject.SetActive(true);
        background_source.loop = false;
        background_source.clip = Win;
        background_source.Play();
    }

    /// <summary>
    /// Unlike WinGame_Call, this saves nothing to PlayerPrefs.
    /// </summary>
    void LoseGame_Call()
    {
        Background.SetActive(true);
        G_Lose_UI.gameObject.SetActive(true);
        Background.GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 0.9f);
        Lose_text.text = "Level " + PlayerPrefs.GetInt("Current_Level").ToString() + " Fail";
    }

    /// <summary>
    /// After the win panel grows in, triggers the star burst in the next LateUpdate. After a 0.5 s
    /// delay it counts High_score up from count_score to Total_score over 2 s, shown with no
    /// decimals.
    /// </summary>
    private void WinGameUI_OnComplete()
    {
        star_animation_start = true;
        DOTween.To(() => count_score, x => count_score = x, Total_score, 2).SetDelay(0.5f).SetEase(Ease.InOutSine).OnUpdate(()=>
        {
            High_score.text = count_score.ToString("f0");
        });
    }

    /// <summary>
    /// Starts the lose jingle when the panel tween begins, after its 0.5 s delay.
    /// </summary>
    private void LoseGameUI_OnStart()
    {
        background_source.loop = false;
        background_source.clip = Lose;
        background_source.Play();
    }

}
