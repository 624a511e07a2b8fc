/*
 * Stand-in for Plugin.Media (Xam.Plugin.Media is not served here): the phone's camera and gallery.
 * The phone stand-in's `photo PATH` action sets CrossMedia.Current.PhotoPath, the file that the
 * next photo taken or picked returns; null (the start) means the user cancelled, and the calls
 * return null. Each call first opens the camera or gallery app in front of the app (OpenApp, which
 * the phone sets: the app is stopped, and resumed when the user comes back, as on Android).
 * TakePhotoAsync stores the photo as the camera does, under the options' Directory and Name (in
 * the machine's temp folder); PickPhotoAsync returns the chosen file itself.
 * Size and quality options are kept but not applied: the app compresses the file itself.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        /// <summary>The file the camera or gallery returns next; null = cancelled.</summary>
        public string PhotoPath { get; set; }

        /// <summary>Opens the camera or gallery app in front of the app (set by the phone); done when the user is back.</summary>
        public Func<string, Task> OpenApp { get; set; } = app => Task.CompletedTask;

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            await OpenApp("the camera");
            if (PhotoPath == null)
            {
                return null;
            }
            var folder = Path.Combine(Path.GetTempPath(), options.Directory ?? string.Empty);
            Directory.CreateDirectory(folder);
            var stored = Path.Combine(folder, options.Name ?? Path.GetFileName(PhotoPath));
            File.Copy(PhotoPath, stored, true);
            return new MediaFile(stored);
        }

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            await OpenApp("the gallery");
            if (PhotoPath == null)
            {
                return null;
            }
            if (!File.Exists(PhotoPath))
            {
                throw new FileNotFoundException("File not found", PhotoPath);
            }
            return new MediaFile(PhotoPath);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Custom
    }

    public class PickMediaOptions
    {
        public int CustomPhotoSize { get; set; }
        public int CompressionQuality { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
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
