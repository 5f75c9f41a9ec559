// Stand-in for the Unity engine: input, prefs, resources, screen, application, debug log, GUI and the Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using StbImageSharp;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>
        /// An axis that was never set gives 0 in this stub, unlike Unity, which throws for an axis
        /// not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => Engine.heldKeys.Contains(key) || Engine.keysDown.Contains(key);
        /// <summary>
        /// The name is parsed case-insensitively as a KeyCode member, and an unknown name gives
        /// false, unlike Unity, which throws for an unknown key name.
        /// </summary>
        public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKey(key);
        public static void ResetInputAxes() => Engine.axes.Clear();
    }

    /// <summary>Kept in memory: missing keys give 0 and "".</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>Loads PNG pictures from Resources/ beside the program; anything else is not there.</summary>
    public static class Resources
    {
        /// <summary>
        /// Without a type, only a texture is looked for, unlike Unity, which returns whatever asset
        /// lies at the path.
        /// </summary>
        public static Object Load(string path) => Load(path, typeof(Texture2D));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (systemTypeInstance != typeof(Texture2D) || !File.Exists(file))
                return null;
            var image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
            var pixels = new Color32[image.Width * image.Height];
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    pixels[y * image.Width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
                }
            return new Texture2D(image.Width, image.Height, pixels) { name = path };
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum SystemLanguage { Belarusian, Chinese, English, Russian, Ukrainian, Unknown }

    public static class Application
    {
        public static bool runInBackground { get; set; }

        /// <summary>The language of the user interface culture this process runs under.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "be": return SystemLanguage.Belarusian;
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit: the game asked to quit");
            Engine.QuitAsked = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld.Vibrate: the device was asked to vibrate");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[Log] " + message);
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Draws nothing: there is no screen.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    /// <summary>The Android activity the scripts call: each call prints what was asked.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string javaName;

        public AndroidJavaObject(string name) => javaName = name;

        public void Call(string methodName, params object[] args) =>
            Console.WriteLine($"Android: {javaName}.{methodName}({string.Join(", ", args)}) was asked");

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>
        /// No Java field is read: T is produced by casting a new object whose name joins the class
        /// name and field name, unlike Unity, which fetches the static field's value.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject =>
            (T)new AndroidJavaObject(javaName + "." + fieldName);
    }
}
