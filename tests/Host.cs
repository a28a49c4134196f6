using NS_KingUtilities;
using UnityEngine;

// The plugins share static state and Harmony patches, and the tests share the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Joins both plugins once, as the loader does, and gives the player's input to the menu.
/// </summary>
internal static class Host
{
    public const int MultiplierField = 2, MinimumField = 4, EnabledToggle = 6, ApplyButton = 7;

    public static readonly string ConfigPath = Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", "TurboMode.cfg");
    public static readonly GameObject Manager = new GameObject("BepInEx_Manager");
    public static readonly TurboMode.Plugin Plugin;
    public static readonly string StartLog, StartConfig;
    public static readonly List<string> FirstMenu;

    static Host()
    {
        if (File.Exists(ConfigPath))
        {
            File.Delete(ConfigPath);
        }
        TurboMode.Plugin plugin = null;
        StartLog = Capture(() =>
        {
            Manager.AddComponent<KingUtilities>();
            plugin = Manager.AddComponent<TurboMode.Plugin>();
        });
        Plugin = plugin;
        StartConfig = File.ReadAllText(ConfigPath);
        Manager.RunFrame();
        FirstMenu = GUI.Drawn.ToList();
    }

    /// <summary>
    /// Types the numbers, sets Enabled and clicks Apply in one frame; gives what was logged.
    /// </summary>
    public static string Apply(string multiplier, string minimum, bool enabled)
    {
        Manager.RunFrame();
        if (GUI.Drawn[EnabledToggle] != "Toggle " + enabled)
        {
            GUI.Clicked.Add(EnabledToggle);
        }
        GUI.Typed[MultiplierField] = multiplier;
        GUI.Typed[MinimumField] = minimum;
        GUI.Clicked.Add(ApplyButton);
        return Capture(Manager.RunFrame);
    }

    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
