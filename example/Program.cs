// The start: does the host's part (the BepInEx loader's, the game's and the player's) for both plugins.
// dotnet run --project example -- <multiplier> <minimum> <enabled: true|false> <lag>...
using System.Globalization;
using Nick;
using NS_KingUtilities;
using UnityEngine;

// The menu's controls, numbered in the order its pass draws them.
const int MultiplierField = 2, MinimumField = 4, EnabledToggle = 6, ApplyButton = 7;

if (args.Length < 3)
{
    Console.WriteLine("usage: dotnet run --project example -- <multiplier> <minimum> <enabled: true|false> <lag>...");
    return 1;
}

// As the loader does.
GameObject manager = new GameObject("BepInEx_Manager");
manager.AddComponent<KingUtilities>();
manager.AddComponent<TurboMode.Plugin>();
Console.WriteLine("KingUtilities base asset bundle loaded: " + (KingUtilities.BaseAssetBundle != null));

manager.RunFrame();
Console.WriteLine("The menu:");
GUI.Drawn.ForEach(control => Console.WriteLine("  " + control));

// As the player does: type the numbers, set Enabled, then Apply in the next frame.
GUI.Typed[MultiplierField] = args[0];
GUI.Typed[MinimumField] = args[1];
if (GUI.Drawn[EnabledToggle] != "Toggle " + bool.Parse(args[2]))
{
    GUI.Clicked.Add(EnabledToggle);
}
manager.RunFrame();
GUI.Clicked.Add(ApplyButton);
manager.RunFrame();
Console.WriteLine("The config file:");
Console.Write(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", "TurboMode.cfg")));

// As the game does.
GameAgentCombat combat = new GameAgentCombat();
foreach (string lag in args.Skip(3))
{
    combat.TakeCombatMessage(new GameAgentCombat.CombatMessage { hurtlist = new List<object> { combat }, lag = float.Parse(lag, CultureInfo.InvariantCulture) });
    Console.WriteLine($"A hit with lag {lag} gave hitstun {combat.hitstun.ToString(CultureInfo.InvariantCulture)}");
}
GameAgentStandardInput input = new GameAgentStandardInput();
input.ResetTriggers();
Console.WriteLine("standardInputActive after ResetTriggers: " + input.GetFieldValue<bool>("standardInputActive"));

Input.KeysDown.Add(KeyCode.H);
manager.RunFrame();
Console.WriteLine($"After H: the menu drew {GUI.Drawn.Count} controls");
return 0;
