/*
 * Register pairs each scene name with a build method in Engine.Scenes, and LoadLevel removes the
 * old objects before calling that method, so each load builds a fresh set of objects. The helpers
 * create GameObjects, which add themselves to Engine.Objects in their constructor, set tag,
 * parent, position and active state, and add components. Gameplay then wires the scripts' fields
 * to those objects. The scripts reach one another through those fields and through the names, tags
 * and parent links set here. All eleven gameplay scenes use the same build method, so they have
 * identical objects.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code as the editor would have wired it, and registers the scenes in build
/// order: MainMenu, LevelSelection, Loading, then Gameplay1 to Gameplay11 (build indices 3 to 13).
/// Art is left out: objects carry only the components that the scripts use.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Levels sets both the number of Gameplay scenes and the length of the Locks array. With the
    /// three scenes before them, Gameplay1 gets build index 3 and Gameplay11 gets 13.
    /// </summary>
    public const int Levels = 11;

    public static void Register ()
    {
        // A second call adds nothing, so scenes are never listed twice.
        if (Engine.Scenes.Count > 0)
        {
            return;
        }
        // The main menu's script is not in this code, so its scene stays empty.
        Engine.AddScene("MainMenu", () => { });
        Engine.AddScene("LevelSelection", LevelSelection);
        // LoadingScript acts in Start, which Engine.Frame runs, so the next scene loads on the
        // first frame after this one is built, not inside the load.
        Engine.AddScene("Loading", () => Make("Loading").AddComponent<LoadingScript>());
        for (int level = 1; level <= Levels; level++)
        {
            // The same delegate builds every level, so Gameplay1 to Gameplay11 differ only in name
            // and build index.
            Engine.AddScene("Gameplay" + level, Gameplay);
        }
    }

    /// <summary>
    /// An object made inactive hides its whole subtree, because children check their parents
    /// through activeInHierarchy.
    /// </summary>
    static GameObject Make (string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        // A new object's local position is zero, so a child starts at its parent's position. For
        // example, Taxi is made under PlayerCar after PlayerCar is moved to (20, 0, 40), so Taxi
        // is at (20, 0, 40) too.
        obj.transform.parent = parent?.transform;
        obj.SetActive(active);
        return obj;
    }

    static GameObject At (GameObject obj, float x, float y, float z)
    {
        // The world position is stored relative to the parent, so At must come after parenting.
        // Children made later move with the object.
        obj.transform.position = new Vector3(x, y, z);
        return obj;
    }

    static GameObject MakeCamera (string name, GameObject parent = null, bool enabled = false, bool active = true)
    {
        GameObject obj = Make(name, parent, active);
        // Cameras are disabled unless enabled is passed, and Show reports "camera on" only for
        // enabled ones.
        obj.AddComponent<Camera>().enabled = enabled;
        return obj;
    }

    static AudioSource MakeSound (string name, GameObject parent = null, bool playing = false)
    {
        AudioSource sound = Make(name, parent).AddComponent<AudioSource>();
        // isPlaying is set directly to mark a sound as already playing when the scene starts,
        // without calling Play.
        sound.isPlaying = playing;
        return sound;
    }

    static GameObject Body (GameObject obj, bool kinematic = false)
    {
        obj.AddComponent<Rigidbody>().isKinematic = kinematic;
        return obj;
    }

    static Text MakeLabel (string name, GameObject parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Sprite MakeSprite (string name)
    {
        // The sprite has only a name, so Show can print which sprite an Image holds.
        return new Sprite { name = name };
    }

    static void LevelSelection ()
    {
        MakeSound("buttonclick");
        LevelSelectionScript script = Make("LevelSelection").AddComponent<LevelSelectionScript>();
        GameObject levels = Make("Levels");
        script.Locks = new GameObject[Levels];
        for (int i = 0; i < Levels; i++)
        {
            // The inner Make runs first, so LevelButton(i + 1) is created under Levels and Lock(i
            // + 1) becomes its child. Locks[0] is Lock1, so index i belongs to level i + 1.
            script.Locks[i] = Make("Lock" + (i + 1), Make("LevelButton" + (i + 1), levels));
        }
        script.SelectButton = Make("SelectButton");
    }

    static void Gameplay ()
    {
        // The player's truck and trailer, the final truck that replaces both at the joint, and
        // the vehicle script that drives them.
        GameObject truck = Body(Make("Truck", tag: "Bus"));
        // The truck, trailer, joint and taxi get Colliders because the host's enter and leave
        // commands pass an object's Collider and fail without one.
        truck.AddComponent<Collider>();
        // The trailer starts 10 units behind the truck, which is at the origin.
        GameObject trailer = At(Body(Make("Trailer", tag: "Back")), 0, 0, -10);
        trailer.AddComponent<Collider>();
        Make("TrailerJoint", trailer, tag: "Joint").AddComponent<Collider>();
        // FinalTruck is at z = 150, the same point as FrontPos below. Its Tanker child starts
        // inactive, and TankerTrailer gets a kinematic body.
        GameObject finalTruck = At(Make("FinalTruck"), 0, 0, 150);
        GameObject tanker = Make("Tanker", finalTruck, false);
        Body(Make("TankerTrailer", finalTruck), true);
        VehicleControl vehicle = Make("MAIN").AddComponent<VehicleControl>();
        vehicle.Vehicle = truck;
        vehicle.FinalTruck = finalTruck;

        // The truck's hitch trigger is an object of its own: it stays active when the joint hides
        // the truck, and GoOn finds it after that.
        JointScript joint = At(Make("TruckHitch"), 0, 0, -5).AddComponent<JointScript>();
        joint.Front = truck;
        joint.Back = trailer;
        joint.FrontPos = At(Make("FrontPos"), 0, 0, 150);
        // JointScript's FinalTruck is the inactive Tanker child, while VehicleControl's and
        // SmoothFollow's FinalTruck is the FinalTruck root.
        joint.FinalTruck = tanker;
        // ParkingPosition starts inactive at z = 400, so GameObject.Find cannot see it until it is
        // activated.
        joint.ParkingPosition = At(Make("ParkingPosition", active: false), 0, 0, 400);
        // CheckPointScript finds the JointScript through FindObjectOfType, which sees only active
        // objects, so TruckHitch must be active when the checkpoint is used.
        Make("Chekpoint").AddComponent<CheckPointScript>();

        // Cameras: the main one follows the truck once the objective is accepted.
        GameObject mainCamera = MakeCamera("Main Camera", enabled: true);
        SmoothFollow follow = mainCamera.AddComponent<SmoothFollow>();
        follow.Target = truck;
        follow.FinalTruck = finalTruck;
        // Engine.Frame runs LateUpdate only for enabled scripts, so the camera stays put until the
        // follow is enabled.
        follow.enabled = false;
        // This is where the follow would put the camera for a truck at the origin: (0, 5, -12).
        mainCamera.transform.position = follow.Offset;
        // CameraShake is added after SmoothFollow, so each frame the engine runs its LateUpdate
        // after the follow's, in component order.
        mainCamera.AddComponent<CameraShake>();
        MakeCamera("MiniMapCamera", enabled: true).AddComponent<FollowCam>();

        // Sounds, found by name.
        MakeSound("buttonclick");
        MakeSound("GPSound", playing: true);
        MakeSound("LevelFailSound");
        MakeSound("LevelCompleteSound");
        // EngineIdle and EngineRun are active children of EngineSounds, so AllEngineSounds finds
        // both through GetComponentsInChildren and stops both.
        GameObject engineSounds = Make("EngineSounds");
        engineSounds.AddComponent<AllEngineSounds>();
        MakeSound("EngineIdle", engineSounds, true);
        MakeSound("EngineRun", engineSounds, true);

        // The parking zone, the passenger pickup and the police.
        GameObject ui = Make("Canvas");
        // The police car starts inactive, 60 units behind the truck.
        GameObject policeCar = At(Make("PoliceCar", active: false), 0, 0, -60);
        DistanceOfObjects alarm = MakeSound("AlarmingSound").gameObject.AddComponent<DistanceOfObjects>();
        alarm.target1 = policeCar;
        alarm.target2 = truck;
        GameObject zone = At(Make("ParkingZone"), 20, 0, 50);
        zone.AddComponent<MeshRenderer>();
        DropPassenger parking = zone.AddComponent<DropPassenger>();
        parking.parkingfill = Make("ParkingFill", ui).AddComponent<Image>();
        // The fill starts at 0 instead of Image's default of 1.
        parking.parkingfill.fillAmount = 0;
        parking.PlayerTaxi = Make("Taxi", At(Body(Make("PlayerCar")), 20, 0, 40), tag: "Car");
        parking.PlayerTaxi.AddComponent<Collider>();
        parking.FakeCar = Make("FakeCar", active: false);
        // Animation.Play marks a clip as playing only if its name was added, so "Take 001" must
        // match the name the scripts play.
        parking.FakeCar.AddComponent<Animation>().AddClip("Take 001", 2);
        parking.Passenger = Make("Passenger");
        parking.Passenger.AddComponent<Animation>().AddClip("Take 001", 1.5f);
        parking.MainCamera = mainCamera;
        // These cameras are enabled but their objects are inactive, so they take over only when
        // the objects are activated.
        parking.PassengerPickingCamera = MakeCamera("PassengerPickingCamera", enabled: true, active: false);
        parking.PoliceCamera = MakeCamera("PoliceCamera", enabled: true, active: false);
        parking.PoliceCar = policeCar;
        parking.Arrow = Make("ParkingArrow");

        // The truck chosen in the truck menu, and what it moves.
        FinalSelectedBus bus = Make("SelectedBus").AddComponent<FinalSelectedBus>();
        // The four truck bodies and trailer bodies start as inactive children of truck and
        // trailer. They move with their parents and are hidden until one is activated.
        bus.Truck1 = Make("Truck1", truck, false);
        bus.Truck2 = Make("Truck2", truck, false);
        bus.Truck3 = Make("Truck3", truck, false);
        bus.Truck4 = Make("Truck4", truck, false);
        bus.TruckBack1 = Make("TruckBack1", trailer, false);
        bus.TruckBack2 = Make("TruckBack2", trailer, false);
        bus.TruckBack3 = Make("TruckBack3", trailer, false);
        bus.TruckBack4 = Make("TruckBack4", trailer, false);
        // The extra wheels are active children of the trailer.
        bus.ExtraWheels = new[] { Make("ExtraWheel1", trailer), Make("ExtraWheel2", trailer) };
        bus.back = trailer;
        trailer.AddComponent<HingeJoint>();
        bus.finalVan = Make("FinalVan");
        bus.CollidersMesh = Make("CollidersMesh");
        bus.OilLeakage1 = Make("OilLeakage1");
        bus.OilLeakage2 = Make("OilLeakage2");
        bus.OilLeakage3 = Make("OilLeakage3");
        bus.ImageSprite = Make("ImageSprite");
        bus.BackLights = Make("BackLights");
        bus.HeadLight = Make("HeadLight");
        bus.Light = Make("Light");

        // Triggers along the road.
        LandSliding slide = At(Make("LandSlide"), 0, 0, 100).AddComponent<LandSliding>();
        slide.RockParnet = Make("Rocks");
        Body(Make("Rock1", slide.RockParnet), true);
        Body(Make("Rock2", slide.RockParnet), true);
        // The warning starts inactive under Canvas.
        slide.Warning = Make("LandSlideWarning", ui, false);
        At(Make("ArrowTrigger"), 0, 0, 30).AddComponent<DeactivateArrow>().Arrow = Make("GuideArrow");

        // The UI and GameplayScript, on an object of its own that stays active.
        GameplayScript game = Make("GameController").AddComponent<GameplayScript>();
        game.ObjectiveDialog = Make("ObjectiveDialog", ui, false);
        game.objectiveText = MakeLabel("ObjectiveText", game.ObjectiveDialog, "Pick up the passenger at the parking zone");
        game.pauseDialog = Make("PauseDialog", ui, false);
        game.LevelFailDialog = Make("LevelFailDialog", ui, false);
        game.GameOverText = MakeLabel("GameOverText", game.LevelFailDialog, "Level Failed");
        game.LevelCompleteDialog = Make("LevelCompleteDialog", ui, false);
        // Both fields hold the same array, so a change to an element through one shows through the
        // other.
        game.controls = game.controlsArr = new[] { Make("Controls1", ui, false), Make("Controls2", ui, false) };
        game.ControlsButton = Make("ControlsButton", ui);
        game.ControlsButton.AddComponent<Image>();
        game.control1 = MakeSprite("control1");
        game.control2 = MakeSprite("control2");
        game.PauseButton = Make("PauseButton", ui);
        // PauseButton is both a field of its own and the first entry in remainingControls.
        game.remainingControls = new[] { game.PauseButton, Make("CameraButton", ui) };
        game.GearButton = Make("GearButton", ui).AddComponent<Image>();
        game.gearF = MakeSprite("gearF");
        game.gearR = MakeSprite("gearR");
        game.TimeBar = Make("TimeBar", ui);
        game.TimeText = MakeLabel("TimeText", game.TimeBar, "");
        game.totalTime = 120;
        game.EvadeUI = Make("EvadeUI", ui, false);
        game.greenBar = Make("GreenBar", ui);
        game.redBar = Make("RedBar", ui);
        // bars holds the same two objects as greenBar and redBar.
        game.bars = new[] { game.greenBar, game.redBar };
        game.Map = Make("Map", ui);
        game.playerdot = Make("PlayerDot", game.Map);
        game.currentMat = new Material { name = "currentMat" };
        game.fakeCarMat = new Material { name = "fakeCarMat" };
        game.Mat1 = new Material { name = "Mat1" };
        game.Mat2 = new Material { name = "Mat2" };
        game.Mat3 = new Material { name = "Mat3" };
        game.MainCamera = mainCamera;
        // The inner cameras start disabled. The two under Tanker are also hidden while Tanker is
        // inactive.
        game.TruckInnerCamera13 = MakeCamera("TruckInnerCamera13", truck);
        game.TruckInnerCamera24 = MakeCamera("TruckInnerCamera24", truck);
        game.FinalTruckInnerCamera13 = MakeCamera("FinalTruckInnerCamera13", tanker);
        game.FinalTruckInnerCamera24 = MakeCamera("FinalTruckInnerCamera24", tanker);
        // finalTruck gets the Tanker child, not the FinalTruck root.
        game.finalTruck = tanker;
    }
}
