using System.Reflection;
using BepInEx.Configuration;
using Nick;
using UnityEngine;

public class TurboModeTests
{
    /// <summary>
    /// Reads one of the plugin's private static entries by name, to see the value Apply stored.
    /// </summary>
    private static ConfigEntry<float> Setting(string field) =>
        Host.Plugin.GetFieldValue<ConfigEntry<float>>(field, BindingFlags.Static | BindingFlags.NonPublic);

    /// <summary>
    /// Each hit uses a fresh agent, so no earlier hitstun carries over.
    /// </summary>
    private static float Hit(float lag, List<object> hurtlist)
    {
        GameAgentCombat combat = new GameAgentCombat();
        combat.TakeCombatMessage(new GameAgentCombat.CombatMessage { hurtlist = hurtlist, lag = lag });
        return combat.hitstun;
    }

    private static bool StandardInputActiveAfterReset()
    {
        GameAgentStandardInput input = new GameAgentStandardInput();
        input.ResetTriggers();
        return input.GetFieldValue<bool>("standardInputActive");
    }

    [Fact]
    public void StartWritesTheDefaultsAndShowsThemInTheMenu()
    {
        Assert.Contains("TurboMode Initialized! - Version: 1.0.0", Host.StartLog);
        Assert.Contains("Turbo Mode = True", Host.StartConfig);
        Assert.Contains("Hitsun Minimum = 6", Host.StartConfig);
        Assert.Equal("TextField 1", Host.FirstMenu[Host.MultiplierField]);
        Assert.Equal("TextField 6", Host.FirstMenu[Host.MinimumField]);
        Assert.Equal("Toggle True", Host.FirstMenu[Host.EnabledToggle]);
    }

    [Fact]
    public void ApplySavesTheTypedNumbersAndKeepsANumberWhoseTextIsNotOne()
    {
        Host.Apply("1.5", "4", true);
        Assert.Equal(1.5f, Setting("_hitstunMultiplier").Value);
        Assert.Equal(4f, Setting("_hitstunMinimum").Value);
        Assert.Contains("Hitstun Multiplier = 1.5", File.ReadAllText(Host.ConfigPath));

        // "fast" is not a number: a FormatException is logged and the multiplier keeps 1.5 from
        // the previous Apply.
        string log = Host.Apply("fast", "5", true);
        Assert.Contains("FormatException", log);
        Assert.Equal(1.5f, Setting("_hitstunMultiplier").Value);
    }

    [Fact]
    public void HHidesAndShowsTheMenu()
    {
        // The first H hides the menu, so the pass draws nothing; the second shows it again,
        // leaving it visible for later tests.
        Input.KeysDown.Add(KeyCode.H);
        Host.Manager.RunFrame();
        Assert.Empty(GUI.Drawn);

        Input.KeysDown.Add(KeyCode.H);
        Host.Manager.RunFrame();
        Assert.Equal("Box Turbo Mode Menu (H)", GUI.Drawn[0]);
    }

    [Fact]
    public void HitstunIsLagTimesTheMultiplierButNotBelowTheMinimum()
    {
        Host.Apply("0.5", "6", true);
        // With multiplier 0.5 and minimum 6, lag 10 gives 5, which is raised to 6; lag 20 gives
        // 10.
        Assert.Equal(6f, Hit(10, new List<object> { "hurtbox" }));
        Assert.Equal(10f, Hit(20, new List<object> { "hurtbox" }));
    }

    [Fact]
    public void HitsWithoutHurtsOrLagAndAllHitsWhileDisabledKeepTheirLag()
    {
        Host.Apply("0.5", "6", true);
        Assert.Equal(10f, Hit(10, new List<object>()));
        Assert.Equal(10f, Hit(10, null));
        Assert.Equal(0f, Hit(0, new List<object> { "hurtbox" }));

        Host.Apply("0.5", "6", false);
        Assert.Equal(10f, Hit(10, new List<object> { "hurtbox" }));
    }

    [Fact]
    public void ResetTriggersLeavesStandardInputActiveOnlyWhileEnabled()
    {
        Host.Apply("1", "6", true);
        Assert.True(StandardInputActiveAfterReset());

        Host.Apply("1", "6", false);
        Assert.False(StandardInputActiveAfterReset());
    }
}
