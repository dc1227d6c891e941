/*
 * Sends the player to the MainMenu scene through the Default_UI component of the object tagged
 * "DF", found in Awake.
 */
using UnityEngine;

public class Thank : MonoBehaviour
{
    private Default_UI Def_script;

    void Awake()
    {
        if (GameObject.FindGameObjectWithTag("DF"))
        {
            Def_script = GameObject.FindGameObjectWithTag("DF").GetComponent<Default_UI>();
        }
    }

    public void MainMenu()
    {
        Def_script.Loadingstart("MainMenu");
    }
}
