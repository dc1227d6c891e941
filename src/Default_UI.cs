using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across scenes on the object tagged "DF": changes the scene, stops the background music and
/// holds the ad service.
/// </summary>
public class Default_UI : MonoBehaviour
{
    public AudioSource background_music;
    public Admob my_admob;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Loadingstart(string scene)
    {
        // The pause menu leaves the time scale at 0, which would stop the next scene's countdown.
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
    }

    public void Sound_Stop()
    {
        background_music.Stop();
    }
}
