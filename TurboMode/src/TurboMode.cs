/*
 * A BepInEx plugin for the game that scales hitstun on incoming hits, with a floor, and forces
 * standard input back on after triggers reset, with an on-screen menu to edit its settings. Awake
 * binds three config entries, copies them into menu fields and applies the Harmony patches. The
 * menu edits only those copies until Apply writes them back and saves. Both patches read the
 * config entries on every call, so applied changes take effect at once.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using BepInEx;
using HarmonyLib;
using Nick;

namespace TurboMode
{
    [BepInPlugin(PluginInfo.PLUGIN_GUID, PluginInfo.PLUGIN_NAME, PluginInfo.PLUGIN_VERSION)]
    [BepInProcess("Nickelodeon All-Star Brawl.exe")]
    public class Plugin : BaseUnityPlugin
    {
        /// <summary>
        /// Static so the nested patch classes can read them; they are null until Awake binds them.
        /// </summary>
        private static BepInEx.Configuration.ConfigEntry<bool> _enableTurboMode;
        private static BepInEx.Configuration.ConfigEntry<float> _hitstunMultiplier;
        private static BepInEx.Configuration.ConfigEntry<float> _hitstunMinimum;

        private static bool _showMenu = true;

        /// <summary>
        /// Working copies edited by the menu; they differ from the config until Apply is pressed.
        /// </summary>
        private static bool _enableTurboModeGUI;
        private static string _hitstunMultiplierGUI;
        private static string _hitstunMinimumGUI;

        private void OnGUI()
        {
            if (_showMenu)
            {
                GUI.Box(new Rect(10, 10, 250, 150), "Turbo Mode Menu (H)");

                GUI.Label(new Rect(20, 40, 120, 20), "Hitstun Multiplier");
                _hitstunMultiplierGUI = GUI.TextField(new Rect(190, 40, 60, 20), _hitstunMultiplierGUI);

                GUI.Label(new Rect(20, 65, 120, 20), "Hitstun Minimum");
                _hitstunMinimumGUI = GUI.TextField(new Rect(190, 65, 60, 20), _hitstunMinimumGUI);

                GUI.Label(new Rect(20, 90, 120, 20), "Enabled");
                _enableTurboModeGUI = GUI.Toggle(new Rect(230, 93, 20, 20), _enableTurboModeGUI, "");

                //button apply
                if (GUI.Button(new Rect(150, 120, 100, 30), "Apply"))
                {
                    // Parsing uses the invariant culture to match how the fields were filled in
                    // Awake, so "1.5" is read the same on every system locale. Text that is not a
                    // number throws here, before any setting is written, and the config keeps its
                    // old values.
                    float hitstunMultiplier = Convert.ToSingle(_hitstunMultiplierGUI, CultureInfo.InvariantCulture);
                    // Both values are parsed before any entry is assigned, so a bad second field
                    // leaves the enable toggle unchanged too.
                    float hitstunMinimum = Convert.ToSingle(_hitstunMinimumGUI, CultureInfo.InvariantCulture);

                    _enableTurboMode.Value = _enableTurboModeGUI;

                    _hitstunMultiplier.Value = hitstunMultiplier;

                    _hitstunMinimum.Value = hitstunMinimum;

                    // Writes the new values to the config file so they persist across launches.
                    Config.Save();
                }
            }
        }

        private void Awake()
        {
            // Config Settings
            _enableTurboMode = Config.Bind("General.Toggles", "Turbo Mode", true);
            _hitstunMultiplier = Config.Bind("General", "Hitstun Multiplier", 1.0f);
            // Entries are matched by this exact key text; changing it binds a different entry and
            // existing saved values would no longer be read.
            _hitstunMinimum = Config.Bind("General", "Hitsun Minimum", 6.0f);

            // Config Settings for menu
            _enableTurboModeGUI = _enableTurboMode.Value;
            _hitstunMultiplierGUI = _hitstunMultiplier.Value.ToString(CultureInfo.InvariantCulture);
            _hitstunMinimumGUI = _hitstunMinimum.Value.ToString(CultureInfo.InvariantCulture);

            // Patch Methods
            var harmony = new Harmony("com.modder.plugins.turbomode");
            // Runs after the entries are bound, so the patch methods never see null config
            // entries.
            harmony.PatchAll();

            Logger.LogInfo($"TurboMode Initialized! - Version: {PluginInfo.PLUGIN_VERSION}");
            Logger.LogFatal("THIS GAME IS BETTER THAN SMASH! <3");
        }

        public void CheckToggleTurboModeMenu()
        {
            // GetKeyDown is true only on the frame the key goes down, so holding H toggles the
            // menu once.
            if (Input.GetKeyDown(KeyCode.H))
            {
                _showMenu = !_showMenu;
            }
        }


        void Update()
        {
            CheckToggleTurboModeMenu();
        }


        // Turbo Mode Patch
        [HarmonyPatch(typeof(GameAgentCombat), nameof(GameAgentCombat.TakeCombatMessage))]
        [HarmonyPatch(new Type[] { typeof(GameAgentCombat.CombatMessage) })]
        internal class TurboModePatch
        {
            // The ref parameter lets a new lag reach the original method; hits with no hurtlist
            // entries or zero lag pass through unchanged.
            static void Prefix(ref GameAgentCombat __instance, ref GameAgentCombat.CombatMessage msg)
            {
                if (_enableTurboMode.Value && msg.hurtlist != null && msg.hurtlist.Count > 0 && msg.lag > 0)
                {

                    // Takes the larger of scaled lag and the minimum: lag 10 with multiplier 0.5
                    // and minimum 6 gives 5, raised to 6; lag 10 with multiplier 1.0 stays 10.
                    msg.lag = msg.lag * _hitstunMultiplier.Value >= _hitstunMinimum.Value ?
                        msg.lag * _hitstunMultiplier.Value : _hitstunMinimum.Value;

                    Debug.Log(msg.lag);
                }
            }
        }

        [HarmonyPatch(typeof(GameAgentStandardInput))]
        [HarmonyPatch("ResetTriggers")]
        internal class ResetTriggersPatch
        {
            /// <summary>
            /// Runs after ResetTriggers and sets the non-public standardInputActive field back to
            /// true by name, only while turbo mode is enabled.
            /// </summary>
            static void Postfix(ref GameAgentStandardInput __instance)
            {
                if (_enableTurboMode.Value)
                {
                    Reflection.SetFieldValue(__instance, "standardInputActive", true, BindingFlags.Instance | BindingFlags.NonPublic);
                }
            }
        }
    }

    // Info
    public static class PluginInfo
    {
        /// <summary>
        /// Read by the BepInPlugin attribute and the startup log.
        /// </summary>
        public const string PLUGIN_GUID = "TurboMode";
        public const string PLUGIN_NAME = "TurboMode";
        public const string PLUGIN_VERSION = "1.0.0";
    }
}
