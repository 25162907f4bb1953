/*
 * Level selection menu: Start hides the locks of unlocked levels using TotalLevelsUnlocked, and a
 * level button stores the chosen level and loads the Loading scene.
 */
using UnityEngine;

public class LevelSelectionScript : MonoBehaviour
{
    public GameObject[] Locks;
    private int currentLevel;
    private int totalLevelsUnlocked;
    public GameObject SelectButton;
    private int selectedlevel;
	// Use this for initialization
	void Start ()
    {
        GssAdSdk.MelrovikAds.logScreen("Level Selection");
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        totalLevelsUnlocked =PlayerPrefs.GetInt("TotalLevelsUnlocked",1);
        selectedlevel = totalLevelsUnlocked - 1;
        // Hides Locks[1] through Locks[total - 1] and leaves Locks[0] untouched. With 3 levels
        // unlocked, Locks[1] and Locks[2] are hidden; with 1 unlocked, the loop does nothing.
        for (int i = 1; i < totalLevelsUnlocked;i++)
        {
            Locks[i].SetActive(false);
        }
        print("Total Levels unlocked : " + totalLevelsUnlocked);
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    public void BackButtonClicked()
    {
        GameObject.Find("buttonclick").audio.Play();
        PlayerPrefs.SetString("NextScene", "MainMenu");
        Application.LoadLevel("Loading");
    }

    public void LevelButtonClicked(int levelno)
    {
        GameObject.Find("buttonclick").audio.Play();
        selectedlevel = levelno;
        // levelno is zero-based: button 0 stores CurrentLevel 1 and NextScene Gameplay1.
        PlayerPrefs.SetInt("CurrentLevel", selectedlevel+1);
        PlayerPrefs.SetString("NextScene", "Gameplay" + (PlayerPrefs.GetInt("CurrentLevel")));
        Application.LoadLevel("Loading");
    }

    void OnApplicationQuit() 
    {
        GssAdSdk.MelrovikAds.onApplicationQuit();
    }
 
    void OnApplicationPause(bool isPaused)
    {
        GssAdSdk.MelrovikAds.onApplicationPause(isPaused);
    }
     
    void onApplicationResume(bool isPaused)
    {
        if (isPaused)
        {
            GssAdSdk.MelrovikAds.onApplicationResume();
        }
    }
}
