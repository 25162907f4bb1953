/*
 * Runs the scripts without the engine. Main registers the scenes, loads MainMenu, then passes each
 * line from standard input to Run until Run returns false or input ends. Run splits a line into
 * words and turns the first word into an engine action: loading a scene, advancing time in fixed
 * 1/30-second frames, sending a message to a UI or trigger script, setting a pref or the vehicle
 * speed, or printing object state. Argument errors are printed and the loop goes on. Quit, or end
 * of input, broadcasts OnApplicationQuit and stops it.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: a console host that plays the engine's part for the scripts in src/. It builds the
/// scenes (Scenes), starts in MainMenu and reads one command a line.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 30;

    public static void Main ()
    {
        // The invariant culture makes the "0.###" formats in Show, and any parse without an
        // explicit culture, use a dot as the decimal separator whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Application.LoadLevel("MainMenu");
        Console.WriteLine("Commands: load SCENE, wait SECONDS, click METHOD [N], enter TRIGGER OBJECT, leave TRIGGER OBJECT, bus N, speed N, show [NAME], quit");
        string line;
        // The loop stops when input ends, giving a null line, or when Run returns false after
        // quit.
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
        // At end of input quit has not run yet, so it runs here and the scripts still get
        // OnApplicationQuit. After an explicit quit, line is not null, so quit is not repeated.
        if (line == null)
        {
            Run("quit");
        }
    }

    /// <summary>
    /// Does one command; false once it was quit.
    /// </summary>
    public static bool Run (string line)
    {
        // Repeated spaces give no empty words. A blank line gives an empty array, whose
        // FirstOrDefault is null, and the null case does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "load":
                    // The rest of the words are joined again, so a scene name with spaces still
                    // matches. An unknown name is only logged by LoadLevel.
                    Application.LoadLevel(string.Join(" ", words.Skip(1)));
                    break;
                case "wait":
                    // Seconds are rounded to whole frames: "wait 1" gives 1 / (1/30) = 30 frames,
                    // and "wait 0.01" rounds 0.3 to 0 frames, so no frame runs.
                    for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); frames > 0; frames--)
                    {
                        Engine.Frame(FrameTime);
                    }
                    break;
                case "click":
                    // GameplayScript is tried first, then LevelSelectionScript, and only on active
                    // objects. The cast gives both operands of ?? the type MonoBehaviour.
                    MonoBehaviour ui = (MonoBehaviour)Object.FindObjectOfType<GameplayScript>() ?? Object.FindObjectOfType<LevelSelectionScript>();
                    if (ui == null)
                    {
                        throw new InvalidOperationException("this scene has no UI script");
                    }
                    // The optional third word goes to the method as an int. Without it the value
                    // is null, which Engine.Call passes only to a method with one parameter. A
                    // non-numeric third word throws FormatException, which is caught below.
                    ui.SendMessage(words[1], words.Length > 2 ? int.Parse(words[2]) : null);
                    break;
                case "enter":
                case "leave":
                    // words[1] names the object whose scripts get the message, and words[2] names
                    // the object whose Collider is passed to them. Need throws if either is not
                    // active.
                    Collider other = Need(words[2]).collider;
                    if (other == null)
                    {
                        throw new InvalidOperationException(words[2] + " has no collider");
                    }
                    Need(words[1]).SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", other);
                    break;
                case "bus":
                    // Only the pref is written and nothing is reloaded, so the value matters only
                    // to code that reads it afterwards.
                    PlayerPrefs.SetInt("Selected Bus", int.Parse(words[1]));
                    break;
                case "speed":
                    VehicleControl vehicle = Object.FindObjectOfType<VehicleControl>();
                    if (vehicle == null)
                    {
                        throw new InvalidOperationException("this scene has no vehicle");
                    }
                    vehicle.Speed = float.Parse(words[1], CultureInfo.InvariantCulture);
                    break;
                case "show":
                    // With no name the prefix is empty, so every active object is listed.
                    Show(words.Length > 1 ? words[1] : "");
                    break;
                case "quit":
                    // Broadcast skips the Live check, so disabled scripts and scripts on inactive
                    // objects get OnApplicationQuit too. Returning false ends Main's loop.
                    Engine.Broadcast("OnApplicationQuit");
                    return false;
                default:
                    throw new InvalidOperationException("unknown command");
            }
        }
        catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is IndexOutOfRangeException)
        {
            // words[0] always exists here, because an empty line throws nothing. A missing
            // words[1] or words[2] shows up as IndexOutOfRangeException. Any other exception type
            // is not caught and ends the host.
            Console.WriteLine(words[0] + ": " + (e is IndexOutOfRangeException ? "missing argument" : e.Message));
        }
        return true;
    }

    static GameObject Need (string name)
    {
        // Find sees only active objects, so an inactive object is reported as missing too.
        return GameObject.Find(name) ?? throw new InvalidOperationException("no active object named " + name);
    }

    static void Show (string prefix)
    {
        foreach (GameObject obj in Engine.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix)))
        {
            string state = obj.name + " " + obj.transform.position;
            foreach (Component component in obj.GetComponents<Component>())
            {
                // Each component adds at most one note, the first case that matches. A disabled
                // Camera fails the camera case and falls to the Behaviour case, printing " Camera
                // off". A disabled Image still prints its fill, because its case comes first. A
                // Transform adds nothing.
                state += component is Text text ? " text \"" + text.text + "\""
                    : component is Image image ? " fill " + image.fillAmount.ToString("0.###") + (image.sprite != null ? " sprite " + image.sprite.name : "")
                    : component is Camera camera && camera.enabled ? " camera on"
                    : component is AudioSource sound ? " volume " + sound.volume.ToString("0.###") + (sound.isPlaying ? " playing" : "")
                    : component is Rigidbody body && body.isKinematic ? " kinematic"
                    : component is Animation animation && animation.isPlaying ? " animation playing"
                    : component is Behaviour behaviour && !behaviour.enabled ? " " + component.GetType().Name + " off"
                    : "";
            }
            Console.WriteLine(state);
        }
        // Prefs print in key order, because PlayerPrefs keeps them in a SortedDictionary.
        Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.All.Select(pref => pref.Key + " = " + pref.Value)));
    }
}
