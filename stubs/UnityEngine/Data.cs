// Stand-in for the game engine (not the engine): assets, renderers, audio, devices, saved prefs,
// JSON and PNG textures. No renderer or sound device: what would be drawn is kept, what would be
// heard is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using BigGustave;

namespace UnityEngine {
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Material : Object {
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
    }

    public class Renderer : Behaviour {
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class TextMesh : Component {
        public string text;
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5;
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Host.write("[sound] " + (clip ? clip.name : "none")); }
        /// <summary>
        /// isPlaying stays true until Stop, whereas Unity's turns false when a non-looping clip
        /// ends; a Play while playing logs nothing here, where Unity restarts the clip.
        /// </summary>
        public void Play() {
            if (!isPlaying) Host.write("[sound] " + (clip ? clip.name : "none"));
            isPlaying = true;
        }
        public void Stop() { isPlaying = false; }
    }

    public struct Resolution {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height;
    }

    /// <summary>A fixed list of resolutions; the current one starts at 1280 x 720, fullscreen.</summary>
    public static class Screen {
        public static Resolution[] resolutions = {
            new Resolution { width = 800, height = 600, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
        public static Resolution currentResolution = resolutions[1];
        public static int width => currentResolution.width;
        public static int height => currentResolution.height;
        public static bool fullScreen = true;
        public static float brightness = 1;
        public static void SetResolution(int width, int height, bool fullscreen) {
            currentResolution = new Resolution { width = width, height = height, refreshRate = 60 };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings {
        static int level;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = index; }
    }

    /// <summary>Kept in a JSON file; Save writes it.</summary>
    public static class PlayerPrefs {
        public static string path = Application.persistentDataPath + "/PlayerPrefs.json";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> all {
            get {
                if (values == null || loadedFrom != path) {
                    loadedFrom = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }
        public static string GetString(string key, string defaultValue = "") => all.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) { all[key] = value; }
        public static bool HasKey(string key) => all.ContainsKey(key);
        public static void DeleteAll() { all.Clear(); }
        /// <summary>
        /// Only Save writes the file here, whereas Unity also writes the prefs when the application
        /// quits.
        /// </summary>
        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(all)); }
    }

    /// <summary>Public and [SerializeField] fields, no properties, as the engine's JSON does.</summary>
    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions {
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { fieldsOnly } } };

        static void fieldsOnly(JsonTypeInfo info) {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized) continue;
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            if (info.Type.GetConstructor(Type.EmptyTypes) == null && !info.Type.IsValueType) {
                var type = info.Type;
                info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public enum TextureFormat { RGBA32, ARGB32, RGB24 }

    /// <summary>Pixels with row 0 at the bottom, as the engine keeps them; PNG through BigGustave.</summary>
    public class Texture2D : Object {
        public int width, height;
        public TextureFormat format;
        internal Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false) {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        /// <summary>
        /// Coordinates are not clamped or wrapped as Unity's wrap mode does: an x past the width
        /// reads the next row, and an index outside the array throws.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[x + y * width];
        public void SetPixel(int x, int y, Color c) { pixels[x + y * width] = c; }

        public byte[] EncodeToPNG() {
            var builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) {
                    var c = GetPixel(x, y);
                    builder.SetPixel(new Pixel(b(c.r), b(c.g), b(c.b), b(c.a), false), x, height - 1 - y);
                }
            using var ms = new MemoryStream();
            builder.Save(ms);
            return ms.ToArray();
        }

        static byte b(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);

        /// <summary>
        /// Only PNG data is read and the result is true whenever the method returns, whereas Unity
        /// also loads JPG and returns false for data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data) {
            var png = Png.Open(data);
            width = png.Width;
            height = png.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++) {
                    var p = png.GetPixel(x, height - 1 - y);
                    SetPixel(x, y, new Color(p.R / 255f, p.G / 255f, p.B / 255f, png.HasAlphaChannel ? p.A / 255f : 1));
                }
            return true;
        }
    }

    public static class Graphics {
        /// <summary>
        /// The element and mip arguments are ignored and only pixels are copied, whereas Unity
        /// copies from and to the chosen element and mip level.
        /// </summary>
        public static void CopyTexture(Texture2D src, int srcElement, int srcMip, int srcX, int srcY, int srcWidth, int srcHeight,
            Texture2D dst, int dstElement, int dstMip, int dstX, int dstY) {
            for (int y = 0; y < srcHeight; y++)
                for (int x = 0; x < srcWidth; x++)
                    dst.SetPixel(dstX + x, dstY + y, src.GetPixel(srcX + x, srcY + y));
        }
    }
}

namespace UnityEngine.Audio {
    /// <summary>Keeps the exposed parameters' values.</summary>
    public class AudioMixer : Object {
        Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Any name is accepted and true is always returned, whereas Unity returns false for a
        /// parameter the mixer does not expose; GetFloat here is false for a name never set.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
