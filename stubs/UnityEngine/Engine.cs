// Stand-in for the Unity engine (assembly UnityEngine): not the engine, only the members the plugins
// call, plus what a host (example/, tests/) needs to drive them: GameObject.RunFrame, Input.KeysDown,
// and GUI's Drawn, Typed and Clicked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class Component : Object { }

    public class MonoBehaviour : Component { }

    public class Material : Object { }

    public class Sprite : Object { }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => parent.children.Add(this);

        /// <summary>
        /// A direct child by name, or a path of names joined by '/'; null when there is none.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.name == part);
            }
            return found;
        }
    }

    public class GameObject : Object
    {
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { name = name };
        }

        public Transform transform { get; }

        /// <summary>
        /// Creates the component and calls its Awake, as the engine does.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            Call(component, "Awake");
            return component;
        }

        /// <summary>
        /// Host side: one frame, each component's Update, then one OnGUI pass, with the input given
        /// for this frame; the input is used up afterwards.
        /// </summary>
        public void RunFrame()
        {
            components.ForEach(component => Call(component, "Update"));
            GUI.Drawn.Clear();
            components.ForEach(component => Call(component, "OnGUI"));
            Input.KeysDown.Clear();
            GUI.Typed.Clear();
            GUI.Clicked.Clear();
        }

        // An exception thrown by a component is logged and the frame goes on.
        private static void Call(MonoBehaviour component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogError(exception.InnerException.GetType().Name + ": " + exception.InnerException.Message);
            }
        }
    }

    /// <summary>
    /// The stand-in's bundle format: one asset a line, "&lt;type name&gt; &lt;asset name&gt;", such as "Sprite icon".
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly List<Object> assets = new List<Object>();

        public static AssetBundle LoadFromStream(Stream stream)
        {
            AssetBundle bundle = new AssetBundle();
            StreamReader reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split(new[] { ' ' }, 2);
                Object asset = (Object)Activator.CreateInstance(typeof(Object).Assembly.GetType("UnityEngine." + parts[0]));
                asset.name = parts[1];
                bundle.assets.Add(asset);
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(asset => asset.name == name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
