// Stand-in for the Unity engine (UnityEngine): PlayerPrefs in a file, Resources with placeholder art, text and texture assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in <persistentDataPath>/PlayerPrefs.json as key -> [type tag "i"/"f"/"s", value]; written on every change.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            try
            {
                var data = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                foreach (var kv in data)
                {
                    string tag = kv.Value[0], v = kv.Value[1];
                    values[kv.Key] = tag == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : tag == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
            }
            catch (Exception e) { Debug.LogError("PlayerPrefs file unreadable: " + e.Message); }
        }

        public static void Save()
        {
            var data = new Dictionary<string, string[]>();
            foreach (var kv in values)
                data[kv.Key] = kv.Value is int i ? new[] { "i", i.ToString(CultureInfo.InvariantCulture) }
                    : kv.Value is float f ? new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) }
                    : new[] { "s", (string)kv.Value };
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }

        static void Set(string key, object value) { values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    // Files under <AppContext.BaseDirectory>/Resources/<path> (matched by name without extension) come back as
    // TextAsset, or as Texture2D for image files. Everything else is art that is not shipped: a blank placeholder
    // (a GameObject prefab named after the last path segment, kept out of the scene until instantiated).
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };

        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>
        /// A path with no asset still gives a placeholder (a Texture2D, a GameObject or a new
        /// instance of the asked type), unlike Unity, which returns null; only TextAsset requests
        /// for files that are not found give null here.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = systemTypeInstance.FullName + "|" + path;
            if (cache.TryGetValue(key, out Object o) && o) return o;
            o = Make(path, systemTypeInstance);
            if (o != null) cache[key] = o;
            return o;
        }

        static Object Make(string path, Type type)
        {
            string file = FindFile(path);
            string last = path.Substring(path.LastIndexOf('/') + 1);
            bool image = file != null && Array.IndexOf(imageExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
            // Image files are not decoded: every texture is a blank 64 by 64, whereas Unity gives
            // the image's own size and pixels.
            if (typeof(Texture).IsAssignableFrom(type) || image && type.IsAssignableFrom(typeof(Texture2D)))
                return new Texture2D(64, 64) { name = last };
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { name = last };
            if (type.IsAssignableFrom(typeof(GameObject)))
                return new GameObject(last, false);
            if (typeof(TextAsset).IsAssignableFrom(type)) return null;
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Component).IsAssignableFrom(type))
            {
                var a = (Object)Activator.CreateInstance(type);
                a.name = last;
                return a;
            }
            return null;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            if (File.Exists(full)) return full;
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == name) return f;
            return null;
        }

        /// <summary>
        /// Frees nothing and returns an operation that is already complete, whereas Unity unloads
        /// unreferenced assets and finishes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progressValue = 1f, done = true };
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always true, whereas Unity answers by whether the shader runs on the current graphics
        /// hardware.
        /// </summary>
        public bool isSupported => true;
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object> { ["_Color"] = Color.white };
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
            name = source.name;
        }
        public Material() : this((Shader)null) { }
        internal override void AfterMemberwiseClone() => props = new Dictionary<string, object>(props);

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Vector2 mainTextureOffset { get; set; }
        /// <summary>
        /// _MainTex and _Emission count as present on every material, and any property that has
        /// been set becomes present, whereas Unity answers from the material's shader.
        /// </summary>
        public bool HasProperty(string propertyName) => props.ContainsKey(propertyName) || propertyName == "_MainTex" || propertyName == "_Emission";
        public Color GetColor(string propertyName) => props.TryGetValue(propertyName, out var v) && v is Color c ? c : new Color(0f, 0f, 0f, 0f);
        public void SetColor(string propertyName, Color color) => props[propertyName] = color;
        public void SetTexture(string propertyName, Texture texture) => props[propertyName] = texture;
        public void SetMatrix(string propertyName, Matrix4x4 matrix) => props[propertyName] = matrix;
    }
}
