/*
 * Drives the game's scenes through Host.Run command lines and checks the resulting PlayerPrefs
 * values, object visibility, component states and console text. The constructor resets shared
 * state before every test, the helpers wrap the command runner and GameObject.Find, and each Fact
 * walks one flow from a scene load through clicks, trigger entries and timed waits to its
 * assertions. Later commands act on whatever scene the earlier ones left loaded, so the order of
 * lines inside each Run call matters. Console output is captured so that messages such as ad
 * requests can be checked as text.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// PlayerPrefs, the engine's objects and the static flags are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of JOBS.md and the rules it rests on, through the scenes as the host builds
/// them and the commands it reads.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Receives everything written to Console after the constructor redirects it; tests search or
    /// split its text, for example counting "Level1 Failed" lines.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each Fact, so this runs before every test and clears the
    /// saved prefs, time scale, ad counter and static flag that an earlier test may have changed.
    /// </summary>
    public JobTests ()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        // Starting from 0 lets tests check that a single fail, game over or completion leaves
        // exactly 1.
        GameConstants.AdShowTime = 0;
        // This flag is static, so a value set by the restart or parking tests would otherwise
        // carry into the next test.
        DropPassenger.startRunning = false;
        Console.SetOut(output);
    }

    /// <summary>
    /// Runs the lines in order and ignores each result; QuittingTellsTheAdSdk calls Host.Run itself
    /// because it needs the returned bool.
    /// </summary>
    static void Run (params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Run(line);
        }
    }

    /// <summary>
    /// Loads "Gameplay" plus the level, so level 1 gives "Gameplay1", and then lets 0.03 seconds
    /// pass before any assertion reads the new scene.
    /// </summary>
    static void Play (int level = 1)
    {
        Run("load Gameplay" + level, "wait 0.03");
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so non-null means shown; Assert.All reports
    /// every name that fails.
    /// </summary>
    static void Shown (params string[] names)
    {
        Assert.All(names, name => Assert.True(GameObject.Find(name) != null, name + " is hidden"));
    }

    /// <summary>
    /// A name that matches nothing also counts as hidden, because Find then returns null.
    /// </summary>
    static void Hidden (params string[] names)
    {
        Assert.All(names, name => Assert.True(GameObject.Find(name) == null, name + " is shown"));
    }

    /// <summary>
    /// Looked up on each use, so after Play loads another level it refers to that scene's
    /// GameplayScript.
    /// </summary>
    static GameplayScript Game => Object.FindObjectOfType<GameplayScript>();

    /// <summary>
    /// Throws if the named object is inactive or absent, since Find then returns null.
    /// </summary>
    static T Get<T> (string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void LevelSelectionHidesTheUnlockedLocksAndLoadsThroughLoading ()
    {
        PlayerPrefs.SetInt("TotalLevelsUnlocked", 3);
        Run("load LevelSelection", "wait 0.03");
        Shown("Lock1", "Lock4");
        Hidden("Lock2", "Lock3");
        // Button index 2 is expected to store CurrentLevel 3 and load Gameplay3, one above the
        // clicked index.
        Run("click LevelButtonClicked 2", "wait 0.03");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("Gameplay3", Application.loadedLevelName);
        // Back does not go straight to the menu: it stores MainMenu as NextScene and loads
        // Loading, with no wait needed for the check.
        Run("load LevelSelection", "click BackButtonClicked");
        Assert.Equal("MainMenu", PlayerPrefs.GetString("NextScene"));
        Assert.Equal("Loading", Application.loadedLevelName);
    }

    [Fact]
    public void LoadingLoadsTheStoredNextScene ()
    {
        PlayerPrefs.SetString("NextScene", "Gameplay2");
        Run("load Loading", "wait 0.03");
        // Gameplay2 is expected at build index 4 once Loading has read NextScene.
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void LevelStartsInForwardGearWithTheStoredControlsAndTheObjective ()
    {
        // With scheme 2 stored, the button still shows control1, since the icon names the other
        // scheme, and Controls2 stays hidden until OK starts the round.
        PlayerPrefs.SetInt("SelectedControls", 2);
        Play();
        Assert.Equal(1, PlayerPrefs.GetInt("IsForward"));
        Assert.Equal("gearF", Game.GearButton.sprite.name);
        Assert.Equal("control1", Get<Image>("ControlsButton").sprite.name);
        Shown("ObjectiveDialog");
        Hidden("Controls2", "TimeBar", "PauseButton");
    }

    [Fact]
    public void ObjectiveOkStartsTheRoundAndGoesOnWithTheAttachedTrailer ()
    {
        Play();
        Run("click okButtonClicked");
        Hidden("ObjectiveDialog");
        Shown("Controls1", "TimeBar");
        Assert.True(Game.IsGameStarted && Get<SmoothFollow>("Main Camera").enabled);
        Assert.False(Get<Rigidbody>("TankerTrailer").isKinematic);
        // Joining the trailer reopens the objective; the second OK is expected to set the
        // checkpoint and make FinalTruck both the camera target and VehicleControl's driven
        // Vehicle.
        Run("enter TruckHitch TrailerJoint", "click okButtonClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("CheckPointStatus"));
        Assert.Same(GameObject.Find("FinalTruck"), Get<SmoothFollow>("Main Camera").Target);
        Assert.Same(GameObject.Find("FinalTruck"), Get<VehicleControl>("MAIN").Vehicle);
        Shown("ParkingPosition");
    }

    [Fact]
    public void CountdownShowsMinutesAndSecondsAndTimesOutOnce ()
    {
        Play();
        Run("click okButtonClicked");
        // Adding Host.FrameTime offsets the time the wait takes away, so about 125.7 s remain: 125
        // s is 2 minutes and 5 seconds, shown as "2 : 05" with the seconds padded.
        Game.totalTime = 125.7f + Host.FrameTime;
        Run("wait 0.03");
        Assert.Equal("2 : 05", Game.TimeText.text);
        // 10.5 s gives "0 : 10", so the seconds are cut off rather than rounded.
        Game.totalTime = 10.5f;
        Run("wait 0.03");
        Assert.Equal("0 : 10", Game.TimeText.text);
        // 0.01 s runs out within the 0.2 s wait; one ad count and one "Level1 Failed" line (Split
        // giving 2 parts) show the timeout is handled once although later frames still see no time
        // left.
        Game.totalTime = 0.01f;
        Run("wait 0.2");
        Shown("LevelFailDialog");
        Assert.Equal(1, GameConstants.AdShowTime);
        Assert.Equal(2, output.ToString().Split("Level1 Failed").Length);
    }

    [Fact]
    public void PauseHoldsTheGameAndResumeGoesOn ()
    {
        Play();
        // Two seconds while paused leave totalTime at its starting 120, and the pause asks for the
        // "Pause" interstitial.
        Run("click okButtonClicked", "click pauseButtonClicked", "wait 2");
        Assert.Contains("interstitial \"Pause\"", output.ToString());
        Assert.Equal(120, Game.totalTime);
        Shown("PauseDialog");
        Run("click resumeButtonClicked", "wait 1");
        Assert.True(Game.totalTime < 120 && Get<SmoothFollow>("Main Camera").enabled);
        Hidden("PauseDialog");
    }

    [Fact]
    public void RemovedAdsAreNeitherAskedForNorCounted ()
    {
        // Before "Ads" is set, GameOver raises the count to 1; afterwards pause, completion and
        // time-over neither print an interstitial nor raise it again.
        Play();
        Run("click GameOver");
        Assert.Equal(1, GameConstants.AdShowTime);
        PlayerPrefs.SetInt("Ads", 1);
        Run("click pauseButtonClicked", "click GameComplete", "click TimeOver");
        Assert.DoesNotContain("interstitial", output.ToString());
        Assert.Equal(1, GameConstants.AdShowTime);
    }

    [Fact]
    public void LevelCompleteUnlocksOnlyFromTheHighestLevelAndAlwaysGivesXp ()
    {
        // Level 2 equals the unlocked total, so completing it unlocks 3; replaying level 1 keeps 3
        // unlocked, but XP still rises by 500, from 500 to 1000.
        PlayerPrefs.SetInt("CurrentLevel", 2);
        PlayerPrefs.SetInt("TotalLevelsUnlocked", 2);
        Play(2);
        Run("click GameComplete");
        Assert.Equal(3, PlayerPrefs.GetInt("TotalLevelsUnlocked"));
        Assert.Equal(500, PlayerPrefs.GetInt("XP"));
        Assert.True(Get<AudioSource>("LevelCompleteSound").isPlaying);
        Shown("LevelCompleteDialog");
        Hidden("GreenBar", "RedBar");
        Assert.Equal(1, GameConstants.AdShowTime);
        PlayerPrefs.SetInt("CurrentLevel", 1);
        Run("click GameComplete");
        Assert.Equal(3, PlayerPrefs.GetInt("TotalLevelsUnlocked"));
        Assert.Equal(1000, PlayerPrefs.GetInt("XP"));
    }

    [Fact]
    public void GameOverShowsTheFailDialogAndSilencesTheEngine ()
    {
        Play();
        // The evade UI is opened first so that the check can see game over hide it.
        Run("click ShowEvadeUI", "click GameOver");
        Shown("LevelFailDialog");
        Hidden("EvadeUI");
        Assert.True(Get<AudioSource>("LevelFailSound").isPlaying);
        Assert.False(Get<AudioSource>("EngineIdle").isPlaying || Get<AudioSource>("GPSound").isPlaying);
        Assert.Equal(0, Get<AudioSource>("AlarmingSound").volume);
    }

    [Fact]
    public void NextRestartAndHomeStoreTheSceneAndLoadItThroughLoading ()
    {
        Play();
        PlayerPrefs.SetInt("CheckPointStatus", 1);
        // Next from Gameplay1 stores Gameplay2, clears the checkpoint and restores time scale 1
        // after the pause.
        Run("click pauseButtonClicked", "click NextButtonClicked");
        Assert.Equal("Gameplay2", PlayerPrefs.GetString("NextScene"));
        Assert.Equal(0, PlayerPrefs.GetInt("CheckPointStatus"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Loading", Application.loadedLevelName);
        Play(2);
        PlayerPrefs.SetInt("CheckPointStatus", 1);
        DropPassenger.startRunning = true;
        // Restart keeps the scene and the checkpoint but clears the static running flag.
        Run("click restartButtonClicked");
        Assert.Equal("Gameplay2", PlayerPrefs.GetString("NextScene"));
        Assert.Equal(1, PlayerPrefs.GetInt("CheckPointStatus"));
        Assert.False(DropPassenger.startRunning);
        Play(2);
        // Home clears the checkpoint, and after the wait Loading has moved on to MainMenu.
        Run("click homeButtonClicked", "wait 0.03");
        Assert.Equal(0, PlayerPrefs.GetInt("CheckPointStatus"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void RestartAfterTheJointStartsFromTheCheckpointInGameplay1Only ()
    {
        Play();
        // After the joint and the second OK store the checkpoint, a restart of Gameplay1 begins
        // with the tanker already attached and the truck and checkpoint hidden; Gameplay2 still
        // shows them.
        Run("click okButtonClicked", "enter TruckHitch TrailerJoint", "click okButtonClicked", "click restartButtonClicked", "wait 0.1");
        Assert.Equal("Drive Oil Tanker to it's Destination", Game.objectiveText.text);
        Assert.True(Game.isTrailerAttached);
        Shown("Tanker");
        Hidden("Truck", "Chekpoint");
        Play(2);
        Shown("Truck", "Chekpoint");
    }

    [Fact]
    public void ChangeCameraPicksTheInnerCameraOfTheTruckAndBack ()
    {
        // With bus 2 the inner camera is TruckInnerCamera24; after bus 3 is set without reloading
        // and the trailer joins, FinalTruckInnerCamera13 is used and the 24 camera stays off.
        Run("bus 2");
        Play();
        Run("click changeCamera");
        Assert.False(Get<Camera>("Main Camera").enabled);
        Assert.True(Get<Camera>("TruckInnerCamera24").enabled);
        Run("click changeCamera");
        Assert.True(Get<Camera>("Main Camera").enabled);
        Assert.False(Get<Camera>("TruckInnerCamera24").enabled);
        Run("bus 3", "enter TruckHitch TrailerJoint", "click changeCamera");
        Assert.True(Get<Camera>("FinalTruckInnerCamera13").enabled);
        Assert.False(Get<Camera>("FinalTruckInnerCamera24").enabled);
    }

    [Fact]
    public void ControlSchemeCyclesBetweenTwo ()
    {
        Play();
        // Each click toggles between 1 and 2, and the icon always shows the scheme not in use.
        Run("click ControlSelectedButtonClicked");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedControls"));
        Shown("Controls2");
        Hidden("Controls1");
        Assert.Equal("control1", Get<Image>("ControlsButton").sprite.name);
        Run("click ControlSelectedButtonClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedControls"));
        Shown("Controls1");
        Hidden("Controls2");
        Assert.Equal("control2", Get<Image>("ControlsButton").sprite.name);
    }

    [Fact]
    public void GearTogglesAndTheTruckDrivesBackwards ()
    {
        Play();
        // In reverse VehicleControl moves by -1 × 3 × 1 s, so the truck's z ends near -3, checked
        // to two decimals.
        Run("click GearButtonClicked", "speed 3", "wait 1");
        Assert.Equal("gearR", Game.GearButton.sprite.name);
        Assert.Equal(-3, GameObject.Find("Truck").transform.position.z, 2);
        Run("click GearButtonClicked");
        Assert.Equal("gearF", Game.GearButton.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("IsForward"));
    }

    [Fact]
    public void EvadeShowsItsUiAndStartEvadingEndsTheRound ()
    {
        Play();
        // Showing the evade UI stops the round; StartEvading then marks it complete and hides the
        // controls.
        Run("click okButtonClicked", "click ShowEvadeUI");
        Shown("EvadeUI");
        Hidden("TimeBar", "PauseButton");
        Assert.False(Game.IsGameStarted);
        Run("click HideEvadeUI");
        Hidden("EvadeUI");
        Run("click ShowEvadeUI", "click StartEvading");
        Assert.True(Game.isGameComplete);
        Hidden("EvadeUI", "Controls1");
    }

    [Fact]
    public void ParkingFillsOnlyWhileTheCarStandsInTheZoneThenThePoliceFollow ()
    {
        Play();
        Image fill = Object.FindObjectOfType<DropPassenger>().parkingfill;
        // At speed 1 in the zone the fill stays 0; standing still it reaches 0.3 after one second,
        // and leaving resets it to 0.
        Run("click okButtonClicked", "enter ParkingZone Taxi", "speed 1", "wait 1");
        Assert.Equal(0, fill.fillAmount);
        Run("speed 0", "wait 1");
        Assert.Equal(0.3f, fill.fillAmount, 2);
        Run("leave ParkingZone Taxi", "wait 1");
        Assert.Equal(0, fill.fillAmount);
        // Standing 3.5 s fills the bar and starts the pickup scene; the police follow 2 s later,
        // and the objective returns between 2.5 s and 3 s after that.
        Run("enter ParkingZone Taxi", "wait 3.5");
        Shown("PassengerPickingCamera", "FakeCar");
        Hidden("Main Camera");
        Assert.True(Get<Animation>("Passenger").isPlaying);
        Run("wait 2");
        Shown("PoliceCar", "PoliceCamera");
        Hidden("PassengerPickingCamera");
        Run("wait 2.5");
        Hidden("ObjectiveDialog");
        Run("wait 0.5");
        Shown("ObjectiveDialog", "Main Camera");
        Hidden("PoliceCamera");
        Assert.Contains("Police", Game.objectiveText.text);
        Assert.True(DropPassenger.startRunning);
        Run("wait 1");
        Assert.Equal(0, fill.fillAmount);
    }

    [Fact]
    public void TrailerJointJoinsOnceAndNotFromTheCheckpoint ()
    {
        Play();
        Collider joint = GameObject.Find("TrailerJoint").collider;
        // Joining while in reverse also restores forward gear, storing IsForward 1.
        Run("click GearButtonClicked", "enter TruckHitch TrailerJoint");
        Hidden("Truck", "Trailer", "Chekpoint");
        Shown("Tanker", "ObjectiveDialog");
        Assert.Equal("Drive Oil Tanker to it's Destination", Game.objectiveText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("IsForward"));
        // Clearing the text and sending the trigger again shows that a second contact changes
        // nothing.
        Game.objectiveText.text = "";
        GameObject.Find("TruckHitch").SendMessage("OnTriggerEnter", joint);
        Assert.Equal("", Game.objectiveText.text);
        // With the checkpoint stored, the join in Gameplay2 keeps the truck and never shows the
        // tanker.
        PlayerPrefs.SetInt("CheckPointStatus", 1);
        Play(2);
        Run("enter TruckHitch TrailerJoint");
        Shown("Truck");
        Hidden("Tanker");
    }

    [Fact]
    public void SelectedTruckMovesItsOffsetsAndTheLightsOnlyInIndices10And13 ()
    {
        // Levels 8 and 11 with buses 2 and 4 get this Light offset; level 9 with bus 4 does not.
        Vector3 moved = new Vector3(0.13f, 1.27f, -0.1f);
        Run("bus 2");
        Play(8);
        Shown("Truck2", "TruckBack2");
        Assert.Equal(new Vector3(-1.32f, 0.13f, 18.91f), GameObject.Find("BackLights").transform.localPosition);
        Assert.Equal(moved, GameObject.Find("Light").transform.localPosition);
        Run("bus 4");
        Play(11);
        Assert.Equal(moved, GameObject.Find("Light").transform.localPosition);
        Play(9);
        Shown("Truck4");
        Assert.NotEqual(moved, GameObject.Find("Light").transform.localPosition);
        Run("bus 3");
        Play();
        // Bus 3 moves the trailer's hinge anchor and hides ExtraWheel1; bus 5 shows none of the
        // four trucks.
        Assert.Equal(new Vector3(-0.42f, 0f, 6.59f), Get<HingeJoint>("Trailer").anchor);
        Shown("Truck3", "TruckBack3");
        Hidden("ExtraWheel1");
        Run("bus 5");
        Play();
        Hidden("Truck1", "Truck2", "Truck3", "Truck4", "TruckBack1");
    }

    [Fact]
    public void LandSlideShakesTheCameraAndReleasesTheRocksOnce ()
    {
        Play();
        // Stored before the slide so the shake can be seen in the 0.1 s check and its end in the
        // exact match a second later.
        Vector3 camera = GameObject.Find("Main Camera").transform.position;
        Run("enter LandSlide Truck");
        Assert.Contains("vibrates", output.ToString());
        Shown("LandSlideWarning");
        Hidden("LandSlide");
        Assert.False(Get<Rigidbody>("Rock1").isKinematic || Get<Rigidbody>("Rock2").isKinematic);
        Run("wait 0.1");
        Assert.NotEqual(camera, GameObject.Find("Main Camera").transform.position);
        Run("wait 1");
        Assert.Equal(camera, GameObject.Find("Main Camera").transform.position);
    }

    [Fact]
    public void GuideArrowHidesForTheTruckOrTrailerOnly ()
    {
        Play();
        // A taxi leaves the arrow shown; only a trailer hides it.
        Run("enter ArrowTrigger Taxi");
        Shown("GuideArrow");
        Run("enter ArrowTrigger Trailer");
        Hidden("GuideArrow");
    }

    [Fact]
    public void AlarmVolumeFallsWithTheDistanceToThePolice ()
    {
        Play();
        Assert.Equal(0.6f, Get<AudioSource>("AlarmingSound").volume, 3);
        // Driving at 100 for one second moves the vehicle about 100 units along z, and the alarm
        // falls from 0.6 to silence.
        Run("speed 100", "wait 1");
        Assert.Equal(0, Get<AudioSource>("AlarmingSound").volume);
    }

    [Fact]
    public void MinimapStaysAboveTheMainCamera ()
    {
        Play();
        GameObject.Find("Main Camera").transform.position = new Vector3(3, 4, 5);
        Run("wait 0.03");
        // The minimap keeps the camera's x and z and sits 50 higher: 4 + 50 = 54.
        Assert.Equal(new Vector3(3, 54, 5), GameObject.Find("MiniMapCamera").transform.position);
    }

    [Fact]
    public void QuittingTellsTheAdSdk ()
    {
        Play();
        // Host.Run is expected to return false for "quit", and the console must report that the
        // application quits.
        Assert.False(Host.Run("quit"));
        Assert.Contains("application quits", output.ToString());
    }
}
