// Stand-in for the Unity engine's data services: PlayerPrefs (kept in a JSON file outside the
// repository), JsonUtility (handed on to System.Text.Json), Resources (PNG files in a Resources
// folder beside the game) and WWW (reads http://HOST/PATH from the folder $WWW_ROOT/HOST/PATH,
// since this machine has no network; its images are PNG or JPEG).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Saved in $PLAYERPREFS_FILE, or by default in ~/.config/unity3d/DefaultCompany/BottleGame/prefs.json.
    /// Every change is written at once.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Saved saved;

        private class Saved
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "DefaultCompany", "BottleGame", "prefs.json")
                    : path;
            }
        }

        private static Saved Data
        {
            get
            {
                if (saved == null)
                {
                    saved = File.Exists(FilePath) ? JsonSerializer.Deserialize<Saved>(File.ReadAllText(FilePath)) : new Saved();
                }
                return saved;
            }
        }

        private static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        public static int GetInt(string key)
        {
            return Data.ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            Write();
        }

        public static float GetFloat(string key)
        {
            return Data.floats.TryGetValue(key, out float value) ? value : 0;
        }

        public static void SetFloat(string key, float value)
        {
            Data.floats[key] = value;
            Write();
        }

        public static string GetString(string key)
        {
            return Data.strings.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Write();
        }

        public static void DeleteAll()
        {
            saved = new Saved();
            Write();
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }

    public static class Resources
    {
        /// <summary>Resources/PATH.png beside the game; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources", path + ".png");
            if (typeof(T) != typeof(Sprite) || !File.Exists(file))
            {
                return null;
            }
            Texture2D texture = new Texture2D(1, 1) { name = Path.GetFileName(path) };
            Png.Load(File.ReadAllBytes(file), texture);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) as T;
        }
    }

    internal static class Png
    {
        /// <summary>Gives the texture the width and height of the PNG's header.</summary>
        internal static bool Load(byte[] data, Texture2D texture)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(signature))
            {
                return false;
            }
            texture.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            texture.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    internal static class Jpeg
    {
        /// <summary>
        /// Gives the texture the width and height of the JPEG's frame header (a SOFn marker), walking
        /// the segments that come before it.
        /// </summary>
        internal static bool Load(byte[] data, Texture2D texture)
        {
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }
            for (int i = 2; i + 8 < data.Length && data[i] == 0xFF; i += 2 + ((data[i + 2] << 8) | data[i + 3]))
            {
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    texture.height = (data[i + 5] << 8) | data[i + 6];
                    texture.width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A download: http://HOST/PATH is read from $WWW_ROOT/HOST/PATH, the setting being read at each
    /// request. With no setting or no such file, error is set and text is empty.
    /// </summary>
    public class WWW
    {
        private byte[] bytes = new byte[0];

        public WWW(string url)
        {
            string root = Environment.GetEnvironmentVariable("WWW_ROOT");
            Uri uri;
            if (string.IsNullOrEmpty(root) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                error = "Cannot resolve destination host";
            }
            else
            {
                string file = Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/'));
                if (File.Exists(file))
                {
                    bytes = File.ReadAllBytes(file);
                }
                else
                {
                    error = "404 Not Found";
                }
            }
            isDone = true;
        }

        public bool isDone { get; private set; }

        public string error { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>Takes a PNG or a JPEG; other data leaves the texture as it was.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (!Png.Load(bytes, texture))
            {
                Jpeg.Load(bytes, texture);
            }
        }

        /// <summary>Lets go of the downloaded data.</summary>
        public void Dispose()
        {
            bytes = new byte[0];
        }
    }
}
