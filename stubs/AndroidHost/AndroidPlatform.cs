/*
 * Gives Xamarin.Forms its platform services for a host that draws nothing. Invokes and timers go
 * through a MainLoop, downloads use one shared HttpClient, and storage goes to a temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    /// <summary>
    /// What Xamarin.Forms' Android platform gives Forms: the runtime platform, the main thread,
    /// timers, named sizes and downloads. Nothing is drawn, so native sizes are zero.
    /// </summary>
    public class AndroidPlatform : IPlatformServices
    {
        private static readonly HttpClient _httpClient = new HttpClient();
        private readonly MainLoop _loop;

        public AndroidPlatform(MainLoop loop)
        {
            _loop = loop;
        }

        public bool IsInvokeRequired
        {
            get { return Thread.CurrentThread != _loop.Thread; }
        }

        public OSAppTheme RequestedTheme
        {
            // The theme is always Light here, whereas the real Android services report the
            // system's night mode.
            get { return OSAppTheme.Light; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            _loop.Post(_ => action(), null);
        }

        public Ticker CreateTicker()
        {
            return new StillTicker();
        }

        /// <summary>
        /// Forms.Init hands Forms' XAML assembly in even before it is loaded, so that
        /// DependencyService finds its resource loader.
        /// </summary>
        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Append(typeof(Xamarin.Forms.Xaml.Extensions).Assembly).Distinct().ToArray();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Header:
                case NamedSize.Title:
                    return 24;
                default:
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return _httpClient.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppStorage(Path.Combine(Path.GetTempPath(), "CydeLor"));
        }

        public void OpenUriAction(Uri uri)
        {
            // Only writes the URI to the console; the real Android services open it in another
            // app.
            Console.WriteLine("browser: " + uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            _loop.StartTimer(interval, callback);
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Always zero, whereas the real Android platform measures the native view.
            return new SizeRequest(Size.Zero);
        }

        /// <summary>
        /// Animations have no frames to draw here, so the ticker never ticks.
        /// </summary>
        private class StillTicker : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }

    /// <summary>
    /// The app's private storage (Forms keeps downloaded images there), in a folder of its own.
    /// </summary>
    public class AppStorage : IIsolatedStorageFile
    {
        private readonly string _root;

        public AppStorage(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Path.Combine(_root, path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Path.Combine(_root, path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Path.Combine(_root, path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(_root, path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return OpenFileAsync(path, mode, access, FileShare.Read);
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(new FileStream(Path.Combine(_root, path), mode, access, share));
        }
    }

    /// <summary>
    /// A phone held upright: 1080 by 1920 pixels at a scale of 2.75.
    /// </summary>
    public class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize
        {
            get { return new Size(1080, 1920); }
        }

        public override Size ScaledScreenSize
        {
            get { return new Size(1080 / ScalingFactor, 1920 / ScalingFactor); }
        }

        public override double ScalingFactor
        {
            get { return 2.75; }
        }
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
