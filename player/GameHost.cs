// Boots the game as the Unity player would and turns typed commands into frames, touches and presses.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TelraTia.Utilities.DeepLinks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the data folder and random seed given at construction; Boot must run before Run or
/// Execute, since every command steps the engine that Boot sets up.
/// </summary>
public class GameHost
{
    public const string FIRST_SCENE = "Boot";

    readonly string m_DataPath;
    readonly int m_Seed;

    public GameHost(string dataPath, int seed = 1)
    {
        m_DataPath = dataPath;
        m_Seed = seed;
    }

    /// <summary>
    /// Order matters: the data folder and seed are set before any initializer runs, BeforeSceneLoad
    /// initializers run before the first scene is requested, and AfterSceneLoad ones run from the
    /// first sceneLoaded callback.
    /// </summary>
    public void Boot()
    {
        Directory.CreateDirectory(m_DataPath);
        Application.persistentDataPath = m_DataPath;
        UnityEngine.Random.InitState(m_Seed);
        Scenes.Register();
        EngineHost.RunRuntimeInitializeMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
        // Declared as null first so the lambda can name itself and unsubscribe, which keeps the
        // AfterSceneLoad initializers to the first scene load and not every later one.
        UnityAction<Scene, LoadSceneMode> afterFirstLoad = null;
        afterFirstLoad = (scene, mode) =>
        {
            SceneManager.sceneLoaded -= afterFirstLoad;
            EngineHost.RunRuntimeInitializeMethods(RuntimeInitializeLoadType.AfterSceneLoad);
        };
        SceneManager.sceneLoaded += afterFirstLoad;
        SceneManager.LoadScene(FIRST_SCENE);
        EngineHost.Step();
        Print("active missions: " + string.Join(", ", MissionManager.Instance.GetActiveMissions().Select(m => m.DisasterType + " " + m.MissionId + " [" + string.Join(" ", m.Requirements) + "]")));
    }

    public void Run(TextReader commands)
    {
        string line;
        // Quit is checked before each read, so no line is read once the engine asks to quit; the
        // loop also ends at end of input or when Execute returns false.
        while (!EngineHost.QuitRequested && (line = commands.ReadLine()) != null)
        {
            if (!Execute(line))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Returns false only for quit; blank lines, lines whose first word starts with # and unknown
    /// commands return true. A missing argument throws IndexOutOfRangeException and a word that
    /// isn't a number throws FormatException, and Run catches neither.
    /// </summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(Number(words, 1));
                return true;
            case "tap":
                // A tap is a drag from a point to itself over zero seconds: one Began, one
                // Stationary and one Ended frame.
                Touch(Point(words, 1), Point(words, 1), 0f);
                return true;
            case "drag":
                Touch(Point(words, 1), Point(words, 3), Number(words, 5));
                return true;
            case "press":
                // Takes everything after the six characters "press " so names and paths with
                // spaces survive; a bare "press" has only five characters and throws.
                Press(line.Trim().Substring(6).Trim());
                return true;
            case "link":
                DeepLinkRegistry.Open(words[1]);
                EngineHost.Step();
                return true;
            case "show":
                Show();
                return true;
            case "quit":
                return false;
            default:
                Print("unknown command: " + line);
                return true;
        }
    }

    // A finger down at from, moved to to over the given seconds, then lifted: one touch a frame, as the engine reads them.
    static void Touch(Vector2 from, Vector2 to, float seconds)
    {
        // At least one frame; for example, with a frame length of 0.02 s a 0.1 s drag gives 5 move
        // frames and a 0-second tap gives 1.
        int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / EngineHost.FrameLength));
        Vector2 last = from;
        SetTouch(from, Vector2.zero, TouchPhase.Began);
        for (int i = 1; i <= frames; i++)
        {
            // Frame i lies i/frames of the way, so the last lands exactly on to; a position equal
            // to the previous one, as in a tap, is reported as Stationary.
            Vector2 position = Vector2.Lerp(from, to, (float)i / frames);
            SetTouch(position, position - last, position == last ? TouchPhase.Stationary : TouchPhase.Moved);
            last = position;
        }
        SetTouch(to, Vector2.zero, TouchPhase.Ended);
        // Then the touch list is set with no touch and SetMouse gets the end point before one more
        // frame, so a gesture takes frames + 3 steps in all.
        Input.SetTouches();
        Input.SetMouse(to, false);
        EngineHost.Step();
    }

    static void SetTouch(Vector2 position, Vector2 delta, TouchPhase phase)
    {
        // Each phase is one touch of finger 0 held for exactly one engine step, its deltaTime
        // equal to that step's length.
        Input.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = delta, deltaTime = EngineHost.FrameLength, tapCount = 1, phase = phase });
        EngineHost.Step();
    }

    static void Press(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Print("press: no active object named " + name);
            return;
        }
        // Objects with an IButton go through TouchManager, which reports whether the press fired;
        // any other object gets a pointer click event sent straight to its handlers.
        if (target.GetComponent<IButton>() != null)
        {
            Print("press " + name + ": " + (SingletonComponent<TouchManager>.Instance.Press(target) ? "fired" : "ignored"));
        }
        else
        {
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Print("press " + name + ": clicked");
        }
        EngineHost.Step();
    }

    // The console's screen: every active object that shows a text or takes a press, by its path.
    static void Show()
    {
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).OrderBy(g => g.name))
        {
            Show(root.transform, root.name);
        }
    }

    static void Show(Transform transform, string path)
    {
        // An inactive object hides its whole subtree, since its children are skipped with it.
        if (!transform.gameObject.activeInHierarchy)
        {
            return;
        }
        string text = Text(transform.gameObject);
        bool button = transform.GetComponent<IButton>() != null || transform.GetComponent<Selectable>() != null;
        if (text != null || button)
        {
            Toggle toggle = transform.GetComponent<Toggle>();
            // Pressable objects print in brackets, a text follows in quotes and a Toggle adds on
            // or off, as in [Menu/Sound] "Sound" on.
            Print((button ? "[" + path + "]" : path) + (text != null ? " \"" + text + "\"" : "") + (toggle != null ? (toggle.isOn ? " on" : " off") : ""));
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            Show(child, path + "/" + child.name);
        }
    }

    static string Text(GameObject target)
    {
        // A UI Text wins over a TextMesh; an empty text is still not null, so an object with a
        // blank text is listed.
        Text text = target.GetComponent<Text>();
        if (text != null)
        {
            return text.text;
        }
        TextMesh mesh = target.GetComponent<TextMesh>();
        return mesh != null ? mesh.text : null;
    }

    static Vector2 Point(string[] words, int index)
    {
        return new Vector2(Number(words, index), Number(words, index + 1));
    }

    static float Number(string[] words, int index)
    {
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    static void Print(string text)
    {
        EngineHost.Output(text);
    }
}
