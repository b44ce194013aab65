// Stand-in for Xam.Plugin.Media (not served; no camera or gallery here): the picture handed back
// is the file named by CYDELOR_PHOTO; with none set the user has cancelled and null comes back.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static Media Current { get; } = new Media();
    }

    public class Media
    {
        public bool IsPickPhotoSupported
        {
            get { return true; }
        }

        public bool IsTakePhotoSupported
        {
            get { return true; }
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options)
        {
            return Task.FromResult(ChosenPhoto());
        }

        /// <summary>
        /// Both kinds of options are ignored: nothing is resized or stored under Directory and Name
        /// as the plugin does, and picking and taking return the same file.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(ChosenPhoto());
        }

        private static MediaFile ChosenPhoto()
        {
            string path = Environment.GetEnvironmentVariable("CYDELOR_PHOTO");
            return string.IsNullOrEmpty(path) ? null : new MediaFile(path);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }
}
