// Test helper: builds the host's scene (example/Scene.cs) in a fresh data folder and drives it
// with the host's own commands. The game keeps state in statics, as one process holds one game;
// each test starts from the values those statics had before the first scene was loaded.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestScene
{
    private static Dictionary<FieldInfo, object> initialStatics;

    public static string NewDataDir()
    {
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(dir);
        return dir;
    }

    // Builds and loads the scene in dataDir (a new folder when null), then runs the given seconds.
    public static void Start(string dataDir = null, float seconds = 0f)
    {
        RestoreStatics();
        Scene.Build(dataDir ?? NewDataDir());
        if (seconds > 0f)
        {
            EngineHost.RunSeconds(seconds);
        }
    }

    // Quits as the app does at the end of the host's input (values are written), then loads the
    // same data folder again, as a second run of the program on the same device.
    public static void Restart(float seconds = 0f)
    {
        string dir = EngineHost.DataDir;
        EngineHost.Quit();
        Start(dir, seconds);
    }

    public static string Run(params string[] commands)
    {
        var answers = new List<string>();
        foreach (string c in commands)
        {
            answers.Add(Commands.Execute(c));
        }
        return string.Join("\n", answers);
    }

    // The text shown on the named object (Text or TextMeshProUGUI), or null when it is hidden.
    public static string TextOf(string name)
    {
        GameObject go = Commands.Named(name);
        if (go == null || !go.activeInHierarchy)
        {
            return null;
        }
        UnityEngine.UI.Text t = go.GetComponent<UnityEngine.UI.Text>();
        return t != null ? t.text : go.GetComponent<TMPro.TextMeshProUGUI>().text;
    }

    private static void RestoreStatics()
    {
        Assembly game = typeof(GameController).Assembly;
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (System.Type type in game.GetTypes())
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        initialStatics[f] = f.GetValue(null);
                    }
                }
            }
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
        {
            pair.Key.SetValue(null, pair.Value);
        }
    }
}
