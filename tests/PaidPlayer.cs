using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// Runs the start program in a load context of its own, so that a test's own call can first mark products paid in
/// the billing stand-in (the program itself never does); each run gets fresh statics, as a new process would.
/// </summary>
static class PaidPlayer
{
    class PlayerContext : AssemblyLoadContext
    {
        readonly string m_Folder;

        public PlayerContext(string folder) : base(isCollectible: true)
        {
            m_Folder = folder;
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(m_Folder, name.Name + ".dll");
            return name.Name != "Newtonsoft.Json" && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }

    public static string Run(string dataPath, string commands, params string[] paidProducts)
    {
        var context = new PlayerContext(Path.GetDirectoryName(typeof(GameHost).Assembly.Location));
        try
        {
            Assembly stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
            Assembly player = context.LoadFromAssemblyName(new AssemblyName("Player"));
            var output = new StringWriter();
            stubs.GetType("UnityEngine.EngineHost").GetProperty("Output").SetValue(null, new Action<string>(output.WriteLine));
            MethodInfo markPaid = stubs.GetType("UnityEngine.Purchasing.StandInBilling").GetMethod("MarkPaidForTest", BindingFlags.Static | BindingFlags.NonPublic);
            foreach (string product in paidProducts)
            {
                markPaid.Invoke(null, new object[] { product });
            }
            Type hostType = player.GetType("GameHost");
            object host = Activator.CreateInstance(hostType, dataPath, 1);
            hostType.GetMethod("Boot").Invoke(host, null);
            hostType.GetMethod("Run").Invoke(host, new object[] { new StringReader(commands) });
            return output.ToString();
        }
        finally
        {
            context.Unload();
        }
    }
}
