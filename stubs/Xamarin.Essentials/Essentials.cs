// Stand-in for Xamarin.Essentials (the served 1.8.1 throws off a device): only the members the
// app calls. Preferences and SecureStorage live in one JSON file (CYDELOR_PREFERENCES), so a
// restart keeps them; CYDELOR_OFFLINE=1 takes the internet away; there is no browser here, so
// opening a page prints "browser: URL".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object _lock = new object();
        private static string _loadedPath;
        private static Dictionary<string, string> _values;

        private static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("CYDELOR_PREFERENCES")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CydeLor", "preferences.json");
            }
        }

        public static string Get(string key, string defaultValue)
        {
            lock (_lock)
            {
                return Load().TryGetValue(key, out string value) ? value : defaultValue;
            }
        }

        public static bool Get(string key, bool defaultValue)
        {
            return bool.Parse(Get(key, defaultValue.ToString()));
        }

        public static void Set(string key, string value)
        {
            lock (_lock)
            {
                var values = Load();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_loadedPath)));
                File.WriteAllText(_loadedPath, JsonSerializer.Serialize(values));
            }
        }

        public static void Set(string key, bool value)
        {
            Set(key, value.ToString());
        }

        private static Dictionary<string, string> Load()
        {
            string path = FilePath;
            if (path != _loadedPath)
            {
                _values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                    : new Dictionary<string, string>();
                _loadedPath = path;
            }
            return _values;
        }
    }

    /// <summary>
    /// The library encrypts values with the platform keystore; here they sit in the plain
    /// preferences file under the "secure." prefix, where Preferences.Get can read them.
    /// </summary>
    public static class SecureStorage
    {
        private const string Prefix = "secure.";

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(Preferences.Get(Prefix + key, null));
        }

        public static bool Remove(string key)
        {
            bool had = Preferences.Get(Prefix + key, null) != null;
            Preferences.Set(Prefix + key, null);
            return had;
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
        {
            get { return Environment.GetEnvironmentVariable("CYDELOR_OFFLINE") == "1" ? NetworkAccess.None : NetworkAccess.Internet; }
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("browser: " + uri);
            return Task.CompletedTask;
        }

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("browser: " + uri);
            return Task.FromResult(true);
        }
    }

    public static class Launcher
    {
        /// <summary>
        /// The library hands the URI to the platform to open in whichever app handles it; here it
        /// goes through Browser, so it too prints as a browser line.
        /// </summary>
        public static Task<bool> OpenAsync(Uri uri)
        {
            return Browser.OpenAsync(uri, BrowserLaunchMode.External);
        }
    }

    public readonly struct DevicePlatform
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString()
        {
            return _name;
        }
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Always Android, whatever machine runs it; the library reports the actual platform.
        /// </summary>
        public static DevicePlatform Platform
        {
            get { return DevicePlatform.Android; }
        }
    }
}
