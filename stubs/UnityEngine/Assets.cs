// Stand-in for Unity's assets and Resources: text assets read from the build's Resources folder
// (src/Resources); sprites, fonts and audio clips are blank placeholders that carry a name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(string name) => new Sprite { name = name };
    }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Material : Object
    {
        public Texture mainTexture = new Texture();
    }

    public class Font : Object
    {
        public Material material = new Material();
        public static Font Create(string name) => new Font { name = name };
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>Host side: a silent clip of that length in seconds.</summary>
        public static AudioClip Create(string name, float lengthSeconds) => new AudioClip { name = name, length = lengthSeconds };
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        /// <summary>The Resources folder beside the build.</summary>
        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            var key = (typeof(T), path);
            if (loaded.TryGetValue(key, out Object o)) return (T)o;
            Object made = null;
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Directory.Exists(Folder) ? Directory.GetFiles(Folder, path + ".*").FirstOrDefault() : null;
                if (file == null) return null;
                made = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            else if (typeof(T) == typeof(Sprite)) made = Sprite.Create(path);
            else if (typeof(T) == typeof(Font)) made = Font.Create(path);
            else if (typeof(T) == typeof(AudioClip)) made = AudioClip.Create(path, 0);
            if (made == null) return null;
            loaded[key] = made;
            return (T)made;
        }

        /// <summary>Every live object of the type, active or not, prefabs included; the array is of that type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = Engine.AllObjects().Where(type.IsInstanceOfType).ToList();
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

    }
}
