/*
 * Runs a gameplay level's UI, countdown and end states. Start sets forward gear, applies the saved
 * control scheme, shows the objective dialog and, when CheckPointStatus is 1, resumes from the
 * checkpoint. okButtonClicked starts the countdown, which Update runs until GameComplete, GameOver
 * or TimeOver set isGameComplete. DropPassenger and JointScript toggle IsGameStarted, show
 * objective dialogs and mark the trailer attached. Values that outlive a scene — controls, gear,
 * checkpoint flag, levels, XP — go through PlayerPrefs, and scene changes store NextScene before
 * loading the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayScript : MonoBehaviour
{
    /// <summary>
    /// These objects are shown and hidden with the driving controls, whichever scheme is selected.
    /// </summary>
    public GameObject[] remainingControls;

    public GameObject ObjectiveDialog;
    public GameObject pauseDialog;
    public GameObject LevelFailDialog;
    public GameObject LevelCompleteDialog;

    /// <summary>
    /// One entry per control scheme. ShowControls activates entry SelectedControls - 1, and
    /// HideControls deactivates every entry.
    /// </summary>
    public GameObject[] controls;

    public GameObject MainCamera;
    public GameObject TruckInnerCamera13;
    public GameObject TruckInnerCamera24;
    public GameObject FinalTruckInnerCamera13;
    public GameObject FinalTruckInnerCamera24;

    public Text objectiveText;
    public GameObject EvadeUI;
    public GameObject greenBar;
    public GameObject redBar;
    public GameObject finalTruck;

    public bool isGameComplete;

    /// <summary>
    /// The control scheme number is 1-based and cycles between 1 and 2; it is persisted under
    /// SelectedControls.
    /// </summary>
    private int selectedControls;
    /// <summary>
    /// This array is indexed by selectedControls - 1 and switched by SetControls and
    /// ControlSelectedButtonClicked, separately from controls.
    /// </summary>
    public GameObject[] controlsArr;
    public GameObject ControlsButton;
    public Sprite control1;
    public Sprite control2;


    public GameObject Map;
    public GameObject playerdot;
    public Material currentMat;
    public Material fakeCarMat;
    public Material Mat1;
    public Material Mat2;
    public Material Mat3;

    public GameObject TimeBar;
    public Text TimeText;
    public Text GameOverText;
    /// <summary>
    /// Countdown in seconds; Update subtracts frame time from it while the level runs.
    /// </summary>
    public float totalTime;
    /// <summary>
    /// Gates the countdown. It is cleared at Start, by ShowEvadeUI and during DropPassenger's
    /// pickup, and set by okButtonClicked.
    /// </summary>
    public bool IsGameStarted;
    public GameObject PauseButton;
    public bool isTrailerAttached;

    public Image GearButton;
    public Sprite gearF;
    public Sprite gearR;
    /// <summary>
    /// Gear direction, mirrored in the IsForward preference as 1 for forward and 0 for reverse.
    /// </summary>
    public bool isForward;

    public GameObject[] bars;

    int status;
    int currentBus;

    /// <summary>
    /// Toggles between the main camera and one inner camera, chosen by the selected bus and by
    /// whether finalTruck is active. For example, bus 4 with no final truck turns MainCamera off
    /// and TruckInnerCamera24 on, and the next call reverses both.
    /// </summary>
    public void changeCamera()
    {
        status = PlayerPrefs.GetInt("CheckPointStatus");
        currentBus = PlayerPrefs.GetInt("Selected Bus", 1);

        if (MainCamera.camera.enabled)
        {
            MainCamera.camera.enabled = false;
            if (!finalTruck.activeInHierarchy)
            {
                {
                   if(currentBus==1 || currentBus ==3)
                   {
                       TruckInnerCamera13.camera.enabled = true;
                   }
                   else
                   {
                       TruckInnerCamera24.camera.enabled = true;
                   }
                }
            }
            else
            {
               
                    if (currentBus == 1 || currentBus == 3)
                    {
                        FinalTruckInnerCamera13.camera.enabled = true;
                    }
                    else
                    {
                        FinalTruckInnerCamera24.camera.enabled = true;
                    }
                
            }
        }
        else
        {
            MainCamera.camera.enabled = true;
            if (!finalTruck.activeInHierarchy)
            {
                {
                    if (currentBus == 1 || currentBus == 3)
                    {
                        TruckInnerCamera13.camera.enabled = false;
                    }
                    else
                    {
                        TruckInnerCamera24.camera.enabled = false;
                    }
                }
            }
            else
            {
               
                    if (currentBus == 1 || currentBus == 3)
                    {
                        FinalTruckInnerCamera13.camera.enabled = false;
                    }
                    else
                    {
                        FinalTruckInnerCamera24.camera.enabled = false;
                    }
                
            }
        }
    }

    public void ShowAds()
    {
        // Alternates placements by call count: counts 0, 1, 2 request GamePlay, GamePlay1,
        // GamePlay. The counter is static and advances on every platform, so the alternation
        // carries across scenes.
        if (GameConstants.AdShowTime % 2 == 0)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                GssAdSdk.MelrovikAds.getInterestitial("GamePlay");
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                GssAdSdk.MelrovikAds.getInterestitial("GamePlay1");
            }
        }
        GameConstants.AdShowTime++;
    }

	void Start ()
    {
        // Each level starts in forward gear, with the field, the stored preference and the button
        // sprite all matching.
        isForward = true;
        PlayerPrefs.SetInt("IsForward", 1);
        GearButton.sprite = gearF;

        isTrailerAttached = false;
        IsGameStarted=false;
        // Defaults to scheme 1 when nothing is stored; SetControls writes the value back.
        selectedControls = PlayerPrefs.GetInt("SelectedControls", 1);
        SetControls();
        print("GameplayScript");
        isGameComplete = false;
        ShowObjectiveDialog();
        print("GameStart : "+PlayerPrefs.GetInt("TotalLevelsUnlocked",1));
        // A restart after the trailer was attached resumes at the checkpoint.
        if (PlayerPrefs.GetInt("CheckPointStatus") == 1)
        {
            StartFromCheckPoint();
        }
	}

    void SetControls()
    {
        PlayerPrefs.SetInt("SelectedControls", selectedControls);
        // selectedControls must be 1 or 2 here; 0 or a value beyond controlsArr's length throws.
        controlsArr[selectedControls - 1].SetActive(true);
        // The button shows the other scheme's sprite: scheme 1 shows control2, and scheme 2 shows
        // control1.
        if (selectedControls == 1)
        {
            ControlsButton.GetComponent<Image>().sprite = control2;
        }
        else if (selectedControls == 2)
        {
            ControlsButton.GetComponent<Image>().sprite = control1;
        }
    }
	
	void Update ()
    {
        // Every end state sets isGameComplete, so the countdown stops and TimeOver runs only once.
        if (!isGameComplete && IsGameStarted)
        {
            // totalTime can drop just below zero on the last tick. For example, 0.01 - 0.02 =
            // -0.01 displays 0 : 00, and the next frame calls TimeOver.
            if (totalTime >= 0)
            {
                totalTime -= Time.deltaTime;
                TimeText.text = ToMinuteSeconds(totalTime);
                TimeText.color = Color.red;
            }
            else
            {
                TimeOver();
            }
        }
	}
    public void okButtonClicked()
    {
        GameObject.Find("Main Camera").SendMessage("enableSmoothFollow");
        HideObjectiveDialog();
        IsGameStarted = true;
        // Once the trailer is attached, confirming the objective lets JointScript.GoOn store the
        // checkpoint and retarget the camera.
        if (isTrailerAttached)
        {
            FindObjectOfType<JointScript>().GoOn();
        }
        // Requires an object named FinalTruck whose child at index 1 has a Rigidbody; otherwise
        // this line throws.
        GameObject.Find("FinalTruck").transform.GetChild(1).gameObject.rigidbody.isKinematic = false;
    }

    public void pauseButtonClicked()
    {
        // An Ads preference of 1 suppresses interstitials here and in the end-of-level methods.
        if (PlayerPrefs.GetInt("Ads",0)!= 1)
        {
            GssAdSdk.MelrovikAds.getInterestitial("Pause");
        }
        GssAdSdk.MelrovikAds.logScreen("Game Paused");
        GameObject.Find("buttonclick").audio.Play();
        SendMessage("disableSmoothFollow");
        // A timeScale of 0 makes Time.deltaTime zero, freezing the countdown until
        // resumeButtonClicked restores it to 1.
        Time.timeScale = 0;
        ShowPauseDialog();
    }

    public void NextButtonClicked()
    {
        // Clearing the checkpoint makes the next level start from its beginning.
        PlayerPrefs.SetInt("CheckPointStatus", 0);
        int currentlevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        // For example, CurrentLevel 3 becomes 4 and NextScene becomes Gameplay4.
        currentlevel++;
        PlayerPrefs.SetInt("CurrentLevel", currentlevel);
        DropPassenger.startRunning = false;
        isGameComplete = false;
        // timeScale is global and survives scene loads, so a paused game must be unfrozen before
        // loading.
        Time.timeScale = 1;
        GameObject.Find("buttonclick").audio.Play();
        PlayerPrefs.SetString("NextScene", "Gameplay" + (PlayerPrefs.GetInt("CurrentLevel")));
        Application.LoadLevel("Loading");
    }

    public void restartButtonClicked()
    {
        DropPassenger.startRunning = false;
        isGameComplete = false;
        Time.timeScale = 1;
        GameObject.Find("buttonclick").audio.Play();
        // Reloads the current scene by name without clearing CheckPointStatus, so Start may resume
        // from the checkpoint.
        PlayerPrefs.SetString("NextScene", Application.loadedLevelName);
        Application.LoadLevel("Loading");
    }

    void StartFromCheckPoint()
    {
        CheckPointScript checkPoint=FindObjectOfType<CheckPointScript>();
        // Only Gameplay1 resumes; in other scenes, or without a CheckPointScript, the flag has no
        // effect.
        if (Application.loadedLevelName == "Gameplay1" && checkPoint!=null)
        {
            checkPoint.StartFromCheckPoint();
        }
    }

    public void resumeButtonClicked()
    {
        GameObject.Find("buttonclick").audio.Play();
        SendMessage("enableSmoothFollow");
        Time.timeScale = 1;
        HidePauseDialog();
    }

    public void homeButtonClicked()
    {
        // Unlike restart, going home clears the checkpoint.
        PlayerPrefs.SetInt("CheckPointStatus", 0);
        DropPassenger.startRunning = false;
        isGameComplete = false;
        Time.timeScale = 1;
        GameObject.Find("buttonclick").audio.Play();
        PlayerPrefs.SetString("NextScene", "MainMenu");
        Application.LoadLevel("Loading");
    }

    /// <summary>
    /// The objective and pause dialogs hide the driving controls while open, and their Hide methods
    /// restore them.
    /// </summary>
    public void ShowObjectiveDialog()
    {
        HideControls();
        ObjectiveDialog.SetActive(true);    
    }

    public void HideObjectiveDialog()
    {
        ShowControls();
        ObjectiveDialog.SetActive(false);
    }

    public void ShowPauseDialog()
    {
        HideControls();
        pauseDialog.SetActive(true);
    }

    public void HidePauseDialog()
    {
        ShowControls();
        pauseDialog.SetActive(false);
    }    

    public void ShowGameOverDialog()
    {
        print("Yes");
        // Requires objects named GPSound, AlarmingSound and LevelFailSound and an AllEngineSounds
        // component in the scene.
        GameObject.Find("GPSound").audio.Stop();
        GameObject.Find("AlarmingSound").audio.volume = 0;
        FindObjectOfType<AllEngineSounds>().DisableAllSounds();
        GameObject.Find("LevelFailSound").audio.Play();
        HideControls();
        LevelFailDialog.SetActive(true);
        print("No");
    }

    public void ShowLevelCompleteDialog()
    {
        GameObject.Find("AlarmingSound").audio.volume = 0;
        FindObjectOfType<AllEngineSounds>().DisableAllSounds();
        HideControls();
        foreach(GameObject bar in bars){
            bar.SetActive(false);
        }
        LevelCompleteDialog.SetActive(true);
    }

    public void ShowControls()
    {
        GearButton.gameObject.SetActive(true);
        TimeBar.SetActive(true);
        // Reads the scheme from PlayerPrefs rather than the field this local hides; SetControls
        // keeps the two equal.
        int selectedControls = PlayerPrefs.GetInt("SelectedControls", 1);
        controls[selectedControls-1].SetActive(true);
        foreach(GameObject obj in remainingControls)
        {
            obj.SetActive(true);
        }
    }

    public void HideControls()
    {
        GearButton.gameObject.SetActive(false);
        TimeBar.SetActive(false);
        foreach (GameObject obj in controls)
        {
            obj.SetActive(false);
        }
        foreach(GameObject ob in remainingControls)
        {
            ob.SetActive(false);
        }
    }

    public void ShowEvadeUI()
    {
        EvadeUI.SetActive(true);
        TimeBar.SetActive(false);
        // Clearing IsGameStarted pauses the countdown while the evade UI is shown.
        IsGameStarted = false;
        PauseButton.SetActive(false);
    }

    public void HideEvadeUI()
    {
        EvadeUI.SetActive(false);
    }

    void StartEvading()
    {
        SendMessage("disableSmoothFollow");
        // Setting this stops the countdown in Update.
        isGameComplete = true;
        EvadeUI.SetActive(false);
        HideControls();

    }

    public void GameComplete()
    {
        // Set first, so Update stops the timer and TimeOver cannot fire after completion.
        isGameComplete = true;
        
        int XP = PlayerPrefs.GetInt("XP", 0);
        XP += 500;
        PlayerPrefs.SetInt("XP", XP);

        int currentlevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        int totalLevel= PlayerPrefs.GetInt("TotalLevelsUnlocked", 1);
        // Only finishing the highest unlocked level unlocks another. CurrentLevel 3 with 3
        // unlocked raises the total to 4, while replaying level 2 leaves it unchanged.
        if (currentlevel == totalLevel)
        {
            totalLevel++;
            PlayerPrefs.SetInt("TotalLevelsUnlocked", totalLevel);
        }
        print("Gamecomplete : "+ totalLevel);
        GssAdSdk.MelrovikAds.logScreen("Level" + PlayerPrefs.GetInt("CurrentLevel",1) + " Completed");
        GameObject.Find("GPSound").audio.Stop();
        GameObject.Find("LevelCompleteSound").audio.Play();
        ShowLevelCompleteDialog();
        if (PlayerPrefs.GetInt("Ads",0)!= 1)
        {
            ShowAds();
        }
    }

    public void GameOver()
    {
        GssAdSdk.MelrovikAds.logScreen("Level" + PlayerPrefs.GetInt("CurrentLevel",1) + " Failed");
        SendMessage("disableSmoothFollow");
        isGameComplete = true;
        ShowGameOverDialog();
        EvadeUI.SetActive(false);
        if (PlayerPrefs.GetInt("Ads",0) != 1)
        {
            ShowAds();
        }
    }

    /// <summary>
    /// Update calls this once totalTime has gone below zero.
    /// </summary>
    public void TimeOver()
    {
        GssAdSdk.MelrovikAds.logScreen("Level" + PlayerPrefs.GetInt("CurrentLevel", 1) + " Failed");
        GameObject.Find("GPSound").audio.Stop();
        GameObject.Find("LevelFailSound").audio.Play();
        SendMessage("disableSmoothFollow");
        isGameComplete = true;
        ShowGameOverDialog();
        EvadeUI.SetActive(false);
        if (PlayerPrefs.GetInt("Ads",0) != 1)
        {
            ShowAds();
        }
    }

    public void ControlSelectedButtonClicked()
    {
        GameObject.Find("buttonclick").audio.Play();
        // Cycles 1 → 2 → 1: the old scheme's object is turned off, 3 wraps back to 1, and
        // SetControls shows and stores the new scheme.
        controlsArr[selectedControls - 1].SetActive(false);
        selectedControls++;
        if (selectedControls == 3)
        {
            selectedControls = 1;
        }
        SetControls();
    }

    public void HideTimeBar()
    {
        TimeBar.SetActive(false);
    }

    string ToMinuteSeconds(float time)
    {
        // Both parts truncate toward zero, and seconds are padded to two digits: 75.4 gives 1 :
        // 15, and 65 gives 1 : 05.
        int minutes = (int) (time/60);
        int seconds = (int) (time%60);
        if(seconds>=10)
            return minutes + " : " + seconds;
        else
            return minutes + " : 0" + seconds;
    }

    public void GearButtonClicked()
    {
        // Keeps the field, the sprite and the IsForward preference in step. JointScript sets
        // isForward to false before calling this, so the gear ends up forward.
        if (isForward == true)
        {
            isForward = false;
            GearButton.sprite = gearR;
            PlayerPrefs.SetInt("IsForward", 0);
        }
        else
        {
            isForward = true;
            GearButton.sprite = gearF;
            PlayerPrefs.SetInt("IsForward", 1);
        }
    }

    void OnApplicationQuit() 
    {
        GssAdSdk.MelrovikAds.onApplicationQuit();
    }
 
    /// <summary>
    /// Called by the engine when the application pauses (true) or comes back (false).
    /// </summary>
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

    /// <summary>
    /// Sets only the sprite; isForward and the IsForward preference are left unchanged.
    /// </summary>
    public void changeGearImage()
    {
        GearButton.sprite = gearF;
    }
}
