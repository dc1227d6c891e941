/*
 * Runs the gameplay scene's start and pause flow. Awake restores the sound and vibration toggles
 * from PlayerPrefs and enables the boss setup for level 25. Complete either plays the level's
 * tutorial animation, which Tutorial_Click dismisses, or goes straight to a three-second tween
 * countdown. That countdown clears the static Game_Pause flag, slides the HUD in and sends
 * StartGame to the "Pooling" object. Pausing sets Time.timeScale to 0, and resuming plays an
 * unscaled countdown before restoring it. Buttons load other scenes through the Default_UI found
 * by the "DF" tag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using Spine.Unity;

//game start countdown
public class StartGame_countdown : MonoBehaviour
{
    private Default_UI Def_script;

    /// <summary>
    /// Static, so it is shared by every instance and is not reset by loading a scene; only
    /// Countdown_Complete and Pause_Complete set it to false.
    /// </summary>
    public static bool Game_Pause = true;
    public int Tutorial_num;
    public Text cd_text,t_count;
    public Toggle Sound_btn,Vibrate_btn;
    public AudioClip btn_ok, btn_Cancel;
    public SkeletonGraphic sk;
    public RectTransform Pause_UI;
    public GameObject Pause_background;
    public RectTransform Pause_btn;
    public RectTransform Food_UI;
    public int[] tutorial_number;
    public SkeletonGraphic tutorial_sk;
    public RectTransform Tutorial_group;
    public RectTransform Food_UI_Boss;
    public GameObject Boss,Boss_AI_Check;
    public Image player_f_bar,boss_f_bar;
    public Sprite bar_change;
    private float cd_number = 3;


    void Awake()
    {
        if (GameObject.FindGameObjectWithTag("DF"))
        {


            Def_script = GameObject.FindGameObjectWithTag("DF").GetComponent<Default_UI>();
        }
        Vibrate_Rest();
        Sound_Rest();
        // Level 25 also slides in the boss food UI in Countdown_Complete and can route
        // MainMenu_click to About.
        if (PlayerPrefs.GetInt("Current_Level")==25)
        {
            
            player_f_bar.sprite = bar_change;
            boss_f_bar.sprite = bar_change;
            Boss_AI_Check.SetActive(true);
            Boss.SetActive(true);
        }
    }

    void LateUpdate()
    {

    }
    void Tutorial_Check()
    {
        // Tutorial_num becomes the 1-based index of the matching entry, e.g. tutorial_number {3,7}
        // at level 7 gives 2 and animation "2idle"; the last match wins, and with no match it
        // keeps its previous value.
        for (int a = 0; a <= tutorial_number.Length - 1;a++)
        {
            if(tutorial_number[a]== PlayerPrefs.GetInt("Current_Level"))
            {
                Tutorial_num = a + 1;
                Tutorial_group.gameObject.SetActive(true);
                tutorial_sk.AnimationState.SetAnimation(0, Tutorial_num.ToString()+"idle", false);
            }
        }
    }
    void Complete()
    {
        if (Tutorial_num != 0)
        {
            // Track 1 loops the numbered animation on top of the idle pose that Tutorial_Check set
            // on track 0.
            tutorial_sk.AnimationState.SetAnimation(1, Tutorial_num.ToString(), true);
        }
        else
            Game_Start();
    }

    void Game_Start()
    {

        // With no loops, OnStepComplete fires once, when cd_number reaches 0.5 after 3 seconds.
        DOTween.To(() => cd_number, x => cd_number = x, 0.5f, 3).OnUpdate(DoTween_Countdown).OnStepComplete(Countdown_Complete);
    }

    void DoTween_Countdown()
    {
        cd_text.text = cd_number.ToString("F0");
    }

    void Countdown_Complete()
    {
        if (PlayerPrefs.GetInt("Current_Level") == 25)
        {
            Food_UI_Boss.DOAnchorPosX(0, 1).SetEase(Ease.OutBack);
            
        }
        cd_text.text = "Go!!!";
        Game_Pause = false;
        Pause_background.SetActive(false);
        cd_text.GetComponent<RectTransform>().DOAnchorPosY(600, 0.75f).SetEase(Ease.InBack);
        Food_UI.DOAnchorPosX(0, 1).SetEase(Ease.OutBack);
        Pause_btn.DOAnchorPosX(220, 1).SetEase(Ease.OutBack);
        t_count.DOFade(1,1);
        // DontRequireReceiver avoids an error if the receiver has no StartGame method, but an
        // object tagged "Pooling" must exist.
        GameObject.FindGameObjectWithTag("Pooling").SendMessage("StartGame", SendMessageOptions.DontRequireReceiver);
    }

    //tutorial
    public void Tutorial_Click()
    {
        tutorial_sk.AnimationState.ClearTracks();
        // Slides the tutorial off to x -750; Tutorial_Complete then hides it and starts the
        // countdown.
        Tutorial_group.DOAnchorPosX(-750,1).SetEase(Ease.InBack).OnComplete(Tutorial_Complete);
    }

    void Tutorial_Complete()
    {
        Tutorial_group.gameObject.SetActive(false);
        Game_Start();
    }
    //game pause
    public void Pause_Game()
    {
        Pause_background.SetActive(true);
        Pause_UI.gameObject.SetActive(true);
        // SetUpdate(true) runs the tween on unscaled time, so it still animates after timeScale is
        // set to 0 below.
        Pause_UI.DOScale(Vector3.one, 0.75f).SetEase(Ease.OutBack).SetUpdate(true);
        Time.timeScale = 0;
        Game_Pause = true;
    }

    public void Resume_click()
    {
        Pause_UI.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetUpdate(true);
        
        // Resets the value because the previous countdown left it at 0.5.
        cd_number = 3;
        cd_text.text = "3";
        cd_text.GetComponent<RectTransform>().DOAnchorPosY(0, 1).SetEase(Ease.OutBack).SetUpdate(true);

        // Unscaled and delayed 0.25 s, this countdown runs while time is frozen; only
        // Pause_Complete sets timeScale back to 1.
        DOTween.To(() => cd_number, x => cd_number = x, 0.5f, 3)
        .OnUpdate(DoTween_Countdown).OnComplete(Pause_Complete).SetDelay(0.25f).SetUpdate(true);
    }

    void Pause_Complete()
    {
        Time.timeScale = 1;
        cd_text.text = null;
        Pause_background.SetActive(false);
        cd_text.GetComponent<RectTransform>().DOAnchorPosY(600, 0.75f).SetEase(Ease.InBack);
        Game_Pause = false;
    }

    public void Restart_click()
    {
        Def_script.Loadingstart("Game_Play");
    }

    public void MainMenu_click(bool check)
    {
        // With check set, level 25 loads About instead of Map; every other case loads Map.
        if (check)
        {
            if (PlayerPrefs.GetInt("Current_Level") == 25)
            {
                //last level ,load About scene first
                Def_script.Loadingstart("About");
            }
            else
            {
                Def_script.Loadingstart("Map");
            }
        }
        else
        {
            Def_script.Loadingstart("Map");
        }
    }
    //vibrate and sound setting
    public void Vibrate_click()
    {
        // Toggles the stored flag: a change to 1 assigns the cancel clip, and a change to 0
        // assigns the ok clip and vibrates once. An unset key reads as 0.
        if (PlayerPrefs.GetInt("Vibrate") == 0)
        {
            Vibrate_btn.GetComponent<AudioSource>().clip = btn_Cancel;
            PlayerPrefs.SetInt("Vibrate", 1);
        }
        else
        {
            Vibrate_btn.GetComponent<AudioSource>().clip = btn_ok;
            Handheld.Vibrate();
            PlayerPrefs.SetInt("Vibrate", 0);
        }
    }

    //soumd check
    public void Sound_click()
    {
        // Same 0/1 scheme for sound: 1 sets the global AudioListener volume to 0, and 0 sets it
        // back to 1.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            //mute or not
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            Sound_btn.GetComponent<AudioSource>().clip = btn_ok;
            AudioListener.volume = 1;

            PlayerPrefs.SetInt("Sound", 0);
        }


    }
    void Vibrate_Rest()
    {
        // Only the values 0 and 1 change the toggle; any other stored value leaves it as it is.
        if (PlayerPrefs.GetInt("Vibrate") == 1)
        {
            Vibrate_btn.SetValue(true);

        }
        else if (PlayerPrefs.GetInt("Vibrate") == 0)
        {

            Vibrate_btn.SetValue(false);
        }
    }
    void Sound_Rest()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            // Sound_Rest also applies the volume, so a saved mute takes effect as soon as the
            // scene starts.
            AudioListener.volume = 0;
            Sound_btn.SetValue(true);

        }
        else if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.volume = 1;
            Sound_btn.SetValue(false);
        }
    }
}
