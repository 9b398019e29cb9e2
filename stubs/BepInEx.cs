// Stand-in for BepInEx, the plugin loader: the plugin base class, its attributes and a console logger.
using System;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Only Name is kept in this stub and GUID and Version are dropped, whereas the BepInEx
        /// attribute keeps all three.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.Name = Name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public BepInDependency(string DependencyGUID)
        {
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            Logger = new Logging.ManualLogSource(((BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin))).Name);
        }

        protected Logging.ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        private readonly string sourceName;

        public ManualLogSource(string sourceName)
        {
            this.sourceName = sourceName;
        }

        public void LogDebug(object data) => Log("Debug", data);
        public void LogError(object data) => Log("Error", data);
        public void LogFatal(object data) => Log("Fatal", data);
        public void LogInfo(object data) => Log("Info", data);
        public void LogMessage(object data) => Log("Message", data);
        public void LogWarning(object data) => Log("Warning", data);

        private void Log(string level, object data)
        {
            Console.WriteLine($"[{level,-7}:{sourceName}] {data}");
        }
    }
}
