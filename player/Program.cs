// The start program: plays the Unity engine's part for the game (boot, scenes, frames, typed commands).
using System;
using System.IO;

public static class Program
{
    const string USAGE = "usage: Player [--data DIR] [--seed N] [--network wifi|carrier|none] [--server URL] [SCRIPT]   (commands from SCRIPT or standard input)";

    /// <summary>
    /// Options take the next argument as their value, and an option given last throws
    /// IndexOutOfRangeException; any other argument becomes the script, the last one winning.
    /// </summary>
    public static int Main(string[] args)
    {
        string dataPath = Path.Combine(Environment.CurrentDirectory, "playerdata");
        int seed = 1;
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data": dataPath = args[++i]; break;
                case "--seed": seed = int.Parse(args[++i]); break;
                // Network and server settings are made before the host is built, so they are in
                // place when Boot runs.
                case "--network": UnityEngine.Application.internetReachability = Network(args[++i]); break;
                case "--server": UnityEngine.Networking.UnityWebRequest.Server = args[++i]; break;
                case "-h": case "--help": Console.WriteLine(USAGE); return 0;
                default: script = args[i]; break;
            }
        }
        var host = new GameHost(dataPath, seed);
        host.Boot();
        // Without a script, commands come from standard input; the using block disposes the reader
        // once Run returns.
        using (TextReader reader = script == null ? Console.In : new StreamReader(script))
        {
            host.Run(reader);
        }
        // Returns 0 whether the input ran out or quit was asked.
        return 0;
    }

    static UnityEngine.NetworkReachability Network(string name)
    {
        switch (name)
        {
            case "wifi": return UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork;
            case "carrier": return UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork;
            case "none": return UnityEngine.NetworkReachability.NotReachable;
            // Any other name throws, which ends Main before boot.
            default: throw new ArgumentException("--network takes wifi, carrier or none, not " + name);
        }
    }
}
