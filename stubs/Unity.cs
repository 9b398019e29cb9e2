// Stand-in for the Unity engine: only the objects, components and asset bundle that the plugin calls.
// An asset bundle here is a zip file; an asset is an entry named as it is, without its extension.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only null is false in this stub; in Unity a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null);
        }

        /// <summary>
        /// This stub calls each component's OnDestroy at once and destroys nothing, unlike Unity,
        /// which destroys the object after the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.components.ForEach(component => component.OnDestroy());
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void OnDestroy()
        {
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class AssetBundle : Object
    {
        private HashSet<string> assetNames;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                return new AssetBundle { assetNames = new HashSet<string>(zip.Entries.Select(entry => Path.GetFileNameWithoutExtension(entry.Name))) };
            }
        }

        public T LoadAsset<T>(string name) where T : Object, new()
        {
            return assetNames.Contains(name) ? new T { name = name } : null;
        }
    }
}
