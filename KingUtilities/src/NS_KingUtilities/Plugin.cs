using BepInEx;
using HarmonyLib;
using System;
using System.IO;
using UnityEngine;

namespace NS_KingUtilities
{
    /// <summary>
    /// A struct that defines a loadable asset.
    /// </summary>
    public struct LoadableAsset
    {
        /// <summary>
        /// As a struct, every copy is independent, and all fields stay null until assigned.
        /// </summary>
        public GameObject la_gameObject; //this is the gameobject we want to load
        public Material la_material;//this is the material we want to load
        public Sprite la_sprite; //this is the sprite we want to load
        public Type la_type;//this is the type of classes we want to load
    }

    /// <summary>
    /// Asset Loader.
    /// </summary>
    public static class AssetLoader
    {
        /// <summary>
        /// Will load any asset given a few paramaters.
        /// </summary>
        /// <typeparam name="T">T is the asset type we are loading.</typeparam>
        /// <param name="assetToLoad">assetToLoad is out, so this function will assign the loaded asset to whatever the passed in variable is.</param>
        /// <param name="assetToLoadName">AssetToLoadName is the string filepath for the asset we want to load.</param>
        /// <param name="assetBundleToLoadFrom"> AssetBundleToLoadFrom is the bundle we want to look through.</param>
        public static void LoadAnyAsset<T>(out T assetToLoad, string assetToLoadName, AssetBundle assetBundleToLoadFrom) where T : UnityEngine.Object
        {
            // LoadAsset returns null when the name is not found or the asset is not of type T. A
            // null bundle throws here.
            assetToLoad = assetBundleToLoadFrom.LoadAsset<T>(assetToLoadName); //load the asset

            // Unity's overloaded == also treats destroyed objects as null. Failure is only logged
            // and the out value stays null, so callers must check it.
            if(assetToLoad == null) //the loading asset returned null, possible filepath error
            {
                UnityEngine.Debug.Log("LoadAsset() Failed To Load: " + assetToLoadName);
                return;
            }
        }

        /// <summary>
        /// Will load an asset bundle that is embedded in this .dll.
        /// </summary>
        /// <param name="assetBundleName">AssetBundleName is the manifest resource name of the embedded bundle.</param>
        /// <param name="assetBundle">assetBundle is ref, so this function will assign the loaded bundle to whatever the passed in variable is.</param>
        public static void LoadAssetBundle(string assetBundleName, ref AssetBundle assetBundle)
        {
            // The engine reads from the stream while the bundle is in use, so it is left open.
            Stream stream = typeof(AssetLoader).Assembly.GetManifestResourceStream(assetBundleName); //find the embedded bundle

            if(stream == null) //there is no resource under that name
            {
                UnityEngine.Debug.Log("LoadAssetBundle() Failed To Load: " + assetBundleName);
                return;
            }

            assetBundle = AssetBundle.LoadFromStream(stream); //load the bundle
        }
    }

    /// <summary>
    /// Responsible for firing off all of the patches made to the game via the Harmony patch library.
    /// </summary>
    [BepInPlugin(MOD_UID, MOD_NAME, "1.0.0.0")]
    public class KingUtilities : BaseUnityPlugin
    {
        /// <summary>
        /// A asset bundle that is loaded to store, edit, and access general unity assets to be used by every script.
        /// </summary>
        public static AssetBundle BaseAssetBundle;

        /// <summary>
        /// MOD_UID is the MOD/plugin name as made for BepInEx, gets used in any file that builds off of this main plugin as the dependency.
        /// </summary>
        private const string MOD_UID = "Welvera.bepinex.plugins.KingUtilities";

        /// <summary>
        /// MOD_NAME is the MOD/plugin name without the extension.
        /// </summary>
        private const string MOD_NAME = "KingUtilities";

        /// <summary>
        /// Awake is where we fire off all of our harmony calls, and attempt to load any asset/asset bundle resources.
        /// </summary>
        private void Awake()
        {
            // Fire off all Harmony patches located in this .dll.
            Harmony harmony = new Harmony(MOD_UID);
            // PatchAll applies every Harmony patch class in this assembly. MOD_UID identifies them
            // as this plugin's patches.
            harmony.PatchAll(); //fire off all harmony patches

            // BaseAssetBundle is passed by ref so the call can assign the static field that other
            // scripts read.
            AssetLoader.LoadAssetBundle("KingUtilities.base_assetbundle", ref BaseAssetBundle);
        }
    }
}
