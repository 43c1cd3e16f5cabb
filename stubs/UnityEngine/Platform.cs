// Stand-in for the Unity engine, not Unity's own code: the platform, input, preferences, web
// requests, screenshots and the Android bridge, with only the members that src/ and example/ call.
using System.Net;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum KeyCode { Escape }

    public enum TextureFormat { RGB24 }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static readonly bool isEditor = false;

        /// <summary>Set by PERSISTENT_DATA_PATH, else a folder under the user's local data.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bubble");

        public static bool quit;

        public static void Quit()
        {
            quit = true;
            Console.WriteLine("quit");
        }

        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Screen
    {
        public static int width => 540;
        public static int height => 960;
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>The host sets the pointer and what is pressed; the one-frame states clear at the end of the frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseUp;
        public static KeyCode? keyDown;

        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;

        internal static void EndFrame()
        {
            mouseUp = false;
            keyDown = null;
        }
    }

    /// <summary>Kept in PlayerPrefs.txt under persistentDataPath, a line a key: key, i or s, value, split by tabs.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Prefs()
        {
            if (loadedFrom == FilePath) return prefs;
            loadedFrom = FilePath;
            prefs = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                foreach (var fields in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)))
                    prefs[fields[0]] = fields[1] == "i" ? int.Parse(fields[2]) : fields[2];
            return prefs;
        }

        static void Set(string key, object value)
        {
            Prefs()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => $"{p.Key}\t{(p.Value is int ? "i" : "s")}\t{p.Value}"));
        }

        public static int GetInt(string key) => Prefs().TryGetValue(key, out var value) && value is int i ? i : 0;
        public static string GetString(string key) => Prefs().TryGetValue(key, out var value) && value is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    /// <summary>A real HTTP GET; http_proxy is honoured. A coroutine that yields it resumes once it is done.</summary>
    public class WWW
    {
        public string data;
        public string error;
        internal readonly Task task;

        public WWW(string url) => task = Get(url);

        async Task Get(string url)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                using var reply = await client.GetAsync(url);
                data = await reply.Content.ReadAsStringAsync();
                if (!reply.IsSuccessStatusCode) error = $"{(int)reply.StatusCode} {reply.ReasonPhrase}";
            }
            catch (Exception e)
            {
                data = "";
                error = e.Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    /// <summary>No renderer: the screen reads as blank.</summary>
    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, png);
            return png.ToArray();
        }
    }

    /// <summary>Stand-in for the Android bridge: no Java here, so an object keeps what it is set and given,
    /// and a call it cannot keep, such as startActivity, is printed.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public AndroidJavaObject(string className) => this.className = className;

        /// <summary>setX(v) keeps X, putExtra(k, v) keeps k; the object itself is returned.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "putExtra") values[(string)args[0]] = args[1];
            else values[methodName.Substring(3)] = args[0];
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args) =>
            Console.WriteLine($"android {className}.{methodName}({string.Join(", ", args.Select(a => a.ToString()))})");

        public override string ToString() => $"{className} {{{string.Join(", ", values.Select(v => $"{v.Key}={v.Value}"))}}}";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>A string constant as Android names it (ACTION_SEND is android.intent.action.SEND), else an object.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) != typeof(string)) return (T)(object)new AndroidJavaObject(fieldName);
            int split = fieldName.IndexOf('_');
            return (T)(object)$"android.intent.{fieldName.Substring(0, split).ToLowerInvariant()}.{fieldName.Substring(split + 1)}";
        }
    }
}
