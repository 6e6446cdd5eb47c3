// Stand-in of Unity's assets: Resources reads the output's Resources folder (TextAsset from .txt, a Sprite
// for each image file of a folder, sorted by name) and hands out the prefab templates the host registered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D(1, 1);
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }


    public static class Resources
    {
        private static readonly string[] images = { ".png", ".jpg", ".jpeg" };
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab))
            {
                if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            string file = Path.Combine(Root, path);
            // Only a .txt file becomes a TextAsset here and in LoadAll, while Unity also loads
            // .json, .bytes, .xml, .csv and other text files as TextAsset.
            if ((type == typeof(TextAsset) || type == typeof(Object)) && File.Exists(file + ".txt"))
                return new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Object))
                foreach (string ext in images)
                    if (File.Exists(file + ext))
                        return type == typeof(Texture2D) ? new Texture2D(1, 1) { name = Path.GetFileName(path) } : Sprite.Create(Path.GetFileName(path));
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            IEnumerable<string> files = Directory.GetFiles(dir).OrderBy(f => Path.GetFileNameWithoutExtension(f), StringComparer.Ordinal);
            if (typeof(T) == typeof(Sprite))
                return files.Where(f => images.Contains(Path.GetExtension(f).ToLowerInvariant()))
                    .Select(f => (T)(Object)Sprite.Create(Path.GetFileNameWithoutExtension(f))).ToArray();
            if (typeof(T) == typeof(TextAsset))
                return files.Where(f => f.EndsWith(".txt")).Select(f => (T)(Object)new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
            return new T[0];
        }
    }

    // Unity's JsonUtility on System.Text.Json: public fields, missing keys keep their initial values.
    public static class JsonUtility
    {
        /// <summary>
        /// Private fields marked SerializeField stay unfilled, since IncludeFields covers public
        /// fields only, unlike Unity's JsonUtility, which fills them.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
        };
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}
