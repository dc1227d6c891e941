using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Story : MonoBehaviour
{
    private Default_UI Def_script;

    /// <summary>
    /// Indexed by the current level number, so it needs more entries than the highest level.
    /// </summary>
    public int[] H_Numer;//to HighNumer
    public Image story_show;

    void Awake()
    {
        if (GameObject.FindGameObjectWithTag("DF"))
        {
            Def_script = GameObject.FindGameObjectWithTag("DF").GetComponent<Default_UI>();
        }

        //load story relative picture = show
        story_show.sprite = Resources.Load("Story/"+ PlayerPrefs.GetInt("Current_Level").ToString(), typeof(Sprite)) as Sprite;
    }

    //to map "Game_Play_story"
    public void Exit_Page()
    {
        //exit this page and to map
        //save the highNum
        if (PlayerPrefs.GetInt("temp_Level_Num") < H_Numer[PlayerPrefs.GetInt("Current_Level")])
        {
            
            PlayerPrefs.SetInt("temp_Level_Num", H_Numer[PlayerPrefs.GetInt("Current_Level")]);

        }
        Def_script.Loadingstart("Map");
    }
}
