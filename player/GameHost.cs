// Boots the game as the Unity player would and turns typed commands into frames, touches and presses.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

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

    public void Boot()
    {
        Directory.CreateDirectory(m_DataPath);
        Application.persistentDataPath = m_DataPath;
        UnityEngine.Random.InitState(m_Seed);
        Scenes.Register();
        EngineHost.RunRuntimeInitializeMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
        SceneManager.LoadScene(FIRST_SCENE);
        EngineHost.RunRuntimeInitializeMethods(RuntimeInitializeLoadType.AfterSceneLoad);
        EngineHost.Step();
        Print("active missions: " + string.Join(", ", MissionManager.Instance.GetActiveMissions().Select(m => m.DisasterType + " " + m.MissionId + " [" + string.Join(" ", m.Requirements) + "]")));
    }

    public void Run(TextReader commands)
    {
        string line;
        while (!EngineHost.QuitRequested && (line = commands.ReadLine()) != null)
        {
            if (!Execute(line))
            {
                break;
            }
        }
    }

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
            case "quit":
                return false;
            default:
                Print("unknown command: " + line);
                return true;
        }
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
