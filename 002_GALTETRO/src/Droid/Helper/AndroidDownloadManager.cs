/*
 * Saves downloaded content under a folder of external storage and checks for, deletes and opens
 * those files. It also shrinks photos in place. Each file operation first checks the matching
 * Xamarin.Essentials storage permission, asks once if it is missing, and builds the path as the
 * external storage root, then the directory, then the file name. The two download methods report
 * through OnDownloadCompleted with the saved path. The query methods return a bool and turn any
 * exception into false. CompressImage calls CalculateInSampleSize to pick a decode factor and
 * overwrites the source file.
 */
using GALTETRO.Helpers;
using AndroidX.Core.Content;
using Microsoft.WindowsAzure.Storage.File;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
[assembly: Xamarin.Forms.Dependency(typeof(GALTETRO.Droid.Helper.AndroidDownloadManager))]
namespace GALTETRO.Droid.Helper
{
    public class AndroidDownloadManager : IDownloadManager
    {
        /// <summary>
        /// Instance state that each download sets just before writing. It holds the path of the
        /// last file this instance wrote or tried to write.
        /// </summary>
        private string savedPath = string.Empty;

        /// <summary>
        /// Subscribers receive success with the saved path or, from Downloadfile only, a failure
        /// carrying the exception.
        /// </summary>
        public event EventHandler<DownloadEventArgs> OnDownloadCompleted;

        /// <summary>
        /// Writes base64 content that is already in memory; url supplies only the file name. Callers
        /// may await it or rely on OnDownloadCompleted.
        /// If permission is refused, it returns without raising the event.
        /// </summary>
        public async Task Downloadfile(string url, string base64, string directory)
        {
            try
            {
                // Check first, then request only when not yet granted. The status is tested again
                // afterwards because the user may decline.
                PermissionStatus status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>();

                if (status != PermissionStatus.Granted)
                {
                    status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
                }

                if (status != PermissionStatus.Granted)
                {
                    return;
                }

                // For directory "Docs", files land in the Docs folder directly under the external
                // storage root.
                string fullPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + directory;
                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }

                // Path.GetFileName keeps the text after the last slash, so a url ending in
                // "/files/report.pdf" saves as "report.pdf".
                string fileName = Path.GetFileName(url);
                savedPath = $"{fullPath}/{fileName}";
                // WriteAllBytes replaces any existing file of the same name. Invalid base64 makes
                // Convert.FromBase64String throw FormatException, which the catch turns into a
                // failure event.
                File.WriteAllBytes(savedPath, Convert.FromBase64String(base64));


                //Firer Completed Event
                if (OnDownloadCompleted != null)
                {
                    OnDownloadCompleted(this, new DownloadEventArgs(true, savedPath));
                }

            }
            catch (Exception ex)
            {
                OnDownloadCompleted?.Invoke(this, new DownloadEventArgs(ex));
            }
        }

        /// <summary>
        /// Streams a file from an Azure file share straight to disk under fileName instead of
        /// holding it in memory. A download or storage error raises OnDownloadCompleted with
        /// that error; a refused storage permission raises nothing.
        /// </summary>
        public async void DownloadFileStream(string fileName, CloudFile streamFile, string directory)
        {
            try
            {
                PermissionStatus status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>();

                if (status != PermissionStatus.Granted)
                {
                    status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
                }

                if (status != PermissionStatus.Granted)
                {
                    return;
                }


                string fullPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + directory;
                // CreateDirectory does nothing when the folder already exists, so no existence
                // check is needed first.
                Directory.CreateDirectory(fullPath);
                string path = $"{fullPath}/{fileName}";
                savedPath = path;
                using (var fileStream = File.Create(path))
                {
                    // The using block closes the file before the event fires, so subscribers can
                    // open the finished file.
                    await streamFile.DownloadToStreamAsync(fileStream);
                }



                //Firer Completed Event
                if (OnDownloadCompleted != null)
                {
                    OnDownloadCompleted(this, new DownloadEventArgs(true, path));
                }

            }
            catch (Exception ex)
            {
                OnDownloadCompleted?.Invoke(this, new DownloadEventArgs(ex));
            }
        }


        private void Completed(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            //Firer Completed Event
            if (OnDownloadCompleted != null)
            {
                if (e.Error == null)
                    OnDownloadCompleted(sender, new DownloadEventArgs(true, savedPath));
                else
                    OnDownloadCompleted(sender, new DownloadEventArgs(e.Error));
            }
        }

        /// <summary>
        /// Read permission is enough to test for the file. False comes back when the file is
        /// absent, when permission is refused, or when anything throws.
        /// </summary>
        public async Task<bool> FileExists(string fileName, string directory)
        {
            try
            {

                PermissionStatus status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();

                if (status != PermissionStatus.Granted)
                {
                    status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
                }

                if (status != PermissionStatus.Granted)
                {
                    return false;
                }


                var path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                // This is the same layout the download methods write to, so a file saved with
                // directory "Docs" and name "a.pdf" is found with those same two arguments.
                var fullPath = Path.Combine(path, directory, fileName);
                return File.Exists(fullPath);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Needs write permission. Returns true only when the file existed and was deleted.
        /// </summary>
        public async Task<bool> DeleteFile(string fileName, string directory)
        {
            try
            {
                PermissionStatus status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>();

                if (status != PermissionStatus.Granted)
                {
                    status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
                }

                if (status != PermissionStatus.Granted)
                {
                    return false;
                }


                var path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                var fullPath = Path.Combine(path, directory, fileName);

                if (File.Exists(fullPath))
                {
                    File.Delete(fullPath);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true once the file exists and has been handed to AndroidOpenFile. That method
        /// catches its own errors, so true means the open was requested, not that an app showed the
        /// file.
        /// </summary>
        public async Task<bool> OpenAttachment(string fileName, string directory)
        {
            try
            {
                PermissionStatus status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>();

                if (status != PermissionStatus.Granted)
                {
                    status = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
                }

                if (status != PermissionStatus.Granted)
                {
                    return false;
                }


                var path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                var fullPath = Path.Combine(path, directory, fileName);

                if (File.Exists(fullPath))
                {
                    AndroidOpenFile(fullPath);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Asks for camera and storage-read access where missing. The answers to the requests are
        /// not checked, so true means only that no exception was thrown.
        /// </summary>
        public async Task<bool> PermisssionsCheck()
        {
            try
            {
                if (await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>() != PermissionStatus.Granted)
                {
                    await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();
                }

                if (await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageRead>() != PermissionStatus.Granted)
                {
                    await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageRead>();
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a view intent for a local path, picks a MIME type by matching substrings of the
        /// path, and lets the user choose an app through a chooser.
        /// </summary>
        public void AndroidOpenFile(string url)
        {
            try
            {
                Java.IO.File file = new Java.IO.File(url);
                Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                var uri = Android.Net.Uri.FromFile(file);
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                    uri = FileProvider.GetUriForFile(Xamarin.Forms.Forms.Context, Xamarin.Forms.Forms.Context.ApplicationContext.PackageName + ".fileprovider", file);

                // The tests run in order and match anywhere in the path, so the first match wins.
                // For example, "notes.docx" is caught by ".doc" and "sheet.xlsx" by ".xls".
                if (url.ToString().Contains(".doc") || url.ToString().Contains(".docx"))
                { // Word document
                    intent.SetDataAndType(uri, "application/msword");
                }
                else if (url.ToString().Contains(".pdf"))
                {
                    // PDF file
                    intent.SetDataAndType(uri, "application/pdf");
                }

                else if (url.ToString().Contains(".ppt") || url.ToString().Contains(".pptx"))
                {
                    // Powerpoint file
                    intent.SetDataAndType(uri, "application/vnd.ms-powerpoint");
                }

                else if (url.ToString().Contains(".xls") || url.ToString().Contains(".xlsx") || url.ToString().Contains(".csv"))
                {
                    // Excel file
                    intent.SetDataAndType(uri, "application/vnd.ms-excel");
                }

                else if (url.ToString().Contains(".zip") || url.ToString().Contains(".rar"))
                {
                    // ZIP Files
                    intent.SetDataAndType(uri, "application/zip");
                }

                else if (url.ToString().Contains(".rtf"))
                {
                    // RTF file
                    intent.SetDataAndType(uri, "application/rtf");
                }

                else if (url.ToString().Contains(".wav") || url.ToString().Contains(".mp3"))

                {
                    // WAV or MP3 audio file
                    intent.SetDataAndType(uri, url.ToString().Contains(".mp3") ? "audio/mpeg" : "audio/x-wav");
                }

                else if (url.ToString().Contains(".gif"))
                {
                    // GIF file
                    intent.SetDataAndType(uri, "image/gif");
                }

                else if (url.ToString().Contains(".jpg") || url.ToString().Contains(".jpeg") || url.ToString().Contains(".png") || url.ToString().Contains(".bmp"))

                {
                    // JPG or PNG file
                    intent.SetDataAndType(uri, url.ToString().Contains(".png") ? "image/png" : "image/jpeg");
                }

                else if (url.ToString().Contains(".txt"))
                {
                    // Text file
                    intent.SetDataAndType(uri, "text/plain");
                }

                else if (url.ToString().Contains(".3gp") || url.ToString().Contains(".mpg") || url.ToString().Contains(".mpeg") || url.ToString().Contains(".mpe") || url.ToString().Contains(".mp4") || url.ToString().Contains(".avi") || url.ToString().Contains(".flv") || url.ToString().Contains(".wmv") || url.ToString().Contains(".svi") || url.ToString().Contains(".3g2") || url.ToString().Contains(".m4v"))

                {
                    // Video
                    intent.SetDataAndType(uri, "video/*");
                }

                else
                {
                    intent.SetDataAndType(uri, "*/*");
                }

                // NewTask lets the activity start from the Forms context even when that context is
                // not a running Activity.
                intent.AddFlags(Android.Content.ActivityFlags.NewTask);


                // The grant flags give the chosen app temporary access to the content URI.
                // NoHistory keeps the viewer out of the back stack once the user leaves it.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
                    intent.AddFlags(Android.Content.ActivityFlags.GrantReadUriPermission).AddFlags(Android.Content.ActivityFlags.GrantWriteUriPermission).AddFlags(Android.Content.ActivityFlags.NoHistory);

                Xamarin.Forms.Forms.Context.StartActivity(Android.Content.Intent.CreateChooser(intent, "Choose an Application:"));

            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Divides the byte length by 1024 twice and compares the result strictly with Size. A
        /// 5,242,880-byte file is exactly 5 MB, so Size 5 gives false and Size 6 gives true. A
        /// missing file has length 0 and passes.
        /// </summary>
        public bool IsAllowedFileSize(string FilePath, int Size)
        {
            double bytes = new Java.IO.File(FilePath).Length();

            // convert to kb
            double kiloBytes = bytes / 1024;

            // convert to mb
            double megaBytes = kiloBytes / 1024;

            if (megaBytes < Size)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Shrinks a photo to fit within 612 by 816 pixels while keeping its aspect ratio, and
        /// applies its EXIF rotation. It then rewrites it as JPEG at CompressQuality (0 to 100)
        /// over the same path and returns that path.
        /// </summary>
        public string CompressImage(string imageUri, int CompressQuality = 50)
        {
            string filePath = imageUri;
            Android.Graphics.Bitmap scaledBitmap = null;

            Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();

            //check: is image in landscape or portrait
            options.InJustDecodeBounds = true;
            // With InJustDecodeBounds set, DecodeFile only fills OutWidth and OutHeight and loads
            // no pixels, so the size is read cheaply.
            Android.Graphics.Bitmap bmp = Android.Graphics.BitmapFactory.DecodeFile(filePath, options);

            int actualHeight = options.OutHeight;
            int actualWidth = options.OutWidth;

            float maxHeight = 816.0f;
            float maxWidth = 612.0f;
            float imgRatio = (float)actualWidth / actualHeight;
            float maxRatio = (maxWidth / maxHeight);

            // A 3000x4000 photo has ratio 0.75, equal to 612/816, so it becomes exactly 612x816. A
            // 4000x3000 photo has ratio 1.33, which is above 0.75, so its width becomes 612 and
            // its height 3000 × 612/4000 = 459. Photos within both limits keep their size.
            if (actualHeight > maxHeight || actualWidth > maxWidth)
            {
                if (imgRatio < maxRatio)
                {
                    //adjust width according to maxHeight
                    imgRatio = maxHeight / actualHeight;
                    actualWidth = (int)(imgRatio * actualWidth);
                    actualHeight = (int)maxHeight;
                }
                else if (imgRatio > maxRatio)
                {
                    //adjust height according to maxWidth
                    imgRatio = maxWidth / actualWidth;
                    actualHeight = (int)(imgRatio * actualHeight);
                    actualWidth = (int)maxWidth;
                }
                else
                {
                    actualHeight = (int)maxHeight;
                    actualWidth = (int)maxWidth;
                }
            }

            // The decode factor keeps large photos from loading at full size. For 4000x3000 with a
            // 612x459 target it comes out as 7.
            options.InSampleSize = CalculateInSampleSize(options, actualWidth, actualHeight);
            options.InJustDecodeBounds = false; //now we want bitmap
            options.InPurgeable = true;
            options.InInputShareable = true;
            options.InTempStorage = new byte[16 * 1024];

            try
            {
                bmp = Android.Graphics.BitmapFactory.DecodeFile(filePath, options);
            }
            catch (Exception ex)
            {
            }

            try
            {
                // An ARGB_8888 bitmap at the final size. The decoded image is drawn into it below.
                scaledBitmap = Android.Graphics.Bitmap.CreateBitmap(actualWidth, actualHeight, Android.Graphics.Bitmap.Config.Argb8888);
            }
            catch (Exception ex)
            {
            }

            // After the second decode these fields hold the decoded bitmap's size. The ratios
            // therefore stretch that bitmap onto the target, scaling about its centre to match the
            // centred draw below.
            float ratioX = (float)actualWidth / (float)options.OutWidth;
            float ratioY = (float)actualHeight / (float)options.OutHeight;
            float middleX = actualWidth / 2.0f;
            float middleY = actualHeight / 2.0f;

            Android.Graphics.Matrix scaleMatrix = new Android.Graphics.Matrix();
            scaleMatrix.SetScale(ratioX, ratioY, middleX, middleY);

            var canvas = new Android.Graphics.Canvas(scaledBitmap);
            canvas.Matrix = scaleMatrix;

            // The bitmap is placed centred on the target. FilterBitmap smooths the resampling.
            canvas.DrawBitmap(bmp, middleX - bmp.Width / 2, middleY - bmp.Height / 2, new Android.Graphics.Paint(Android.Graphics.PaintFlags.FilterBitmap));
            bmp.Recycle();

            // check if image needs to rotate to portrait
            try
            {
                var exifInfo = new Android.Media.ExifInterface(imageUri);
                // EXIF codes 6, 3 and 8 become rotations of 90, 180 and 270 degrees. Any other
                // value leaves the identity matrix, so the bitmap is copied without rotation.
                var orientation = exifInfo.GetAttributeInt(Android.Media.ExifInterface.TagOrientation, (int)Android.Media.Orientation.Undefined);

                var rotationMatrix = new Android.Graphics.Matrix();
                if (orientation == 6)
                {
                    rotationMatrix.PostRotate(90);
                }
                else if (orientation == 3)
                {
                    rotationMatrix.PostRotate(180);
                }
                else if (orientation == 8)
                {
                    rotationMatrix.PostRotate(270);
                }

                // A 90 or 270 degree rotation swaps the sides, so a 612x459 bitmap with code 6
                // comes out 459x612.
                var rotatedBitmap = Android.Graphics.Bitmap.CreateBitmap(scaledBitmap, 0, 0, scaledBitmap.Width, scaledBitmap.Height, rotationMatrix, true); // rotating bitmap
                if (rotatedBitmap != scaledBitmap)
                {
                    scaledBitmap.Recycle();
                }
                scaledBitmap = rotatedBitmap;
            }
            catch (IOException)
            {
            }

            FileStream outs = null;
            try
            {
                // FileMode.Create truncates the original, so the JPEG output replaces the file at
                // the same path whatever format it had before.
                outs = new FileStream(imageUri, FileMode.Create);
                scaledBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, CompressQuality, outs);
            }
            catch (FileNotFoundException)
            {
            }
            finally
            {
                outs?.Dispose();
            }

            scaledBitmap?.Recycle();
            return imageUri;
        }

        /// <summary>
        /// Starts from the smaller of the rounded height and width ratios, then raises the factor
        /// until the sampled pixel count is no more than twice the requested area. An image already
        /// within the request keeps 1.
        /// </summary>
        public int CalculateInSampleSize(Android.Graphics.BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            try
            {
                var height = options.OutHeight;
                var width = options.OutWidth;
                var inSampleSize = 1;

                if (height > reqHeight || width > reqWidth)
                {
                    var heightRatio = Convert.ToInt32(Math.Round((float)height / (float)reqHeight));
                    var widthRatio = Convert.ToInt32(Math.Round((float)width / (float)reqWidth));

                    inSampleSize = heightRatio < widthRatio ? heightRatio : widthRatio;
                }

                float totalPixels = width * height;
                float totalReqPixelsCap = reqWidth * reqHeight * 2;

                // A 4000x1000 image asked for 500x500 starts at min(2, 8) = 2. But 4,000,000/4 is
                // above the 500,000 cap, so the factor rises to 3, which gives 444,444 pixels.
                while (((totalPixels / (inSampleSize * inSampleSize)) > totalReqPixelsCap))
                {
                    inSampleSize++;
                }

                return inSampleSize;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

    }
}
