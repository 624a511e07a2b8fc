/*
 * Declares file handling keyed by a file name plus a directory: writing a file from base64 text or
 * from an Azure CloudFile, checking, opening and deleting it, size and image compression helpers,
 * and a permission check.
 */
using System;
using System.Threading.Tasks;

namespace GALTETRO.Helpers
{
    public interface IDownloadManager
    {
        Task Downloadfile(string filename, string base64, string directory);
        void DownloadFileStream(string filename, Microsoft.WindowsAzure.Storage.File.CloudFile streamFile, string directory);
        event EventHandler<DownloadEventArgs> OnDownloadCompleted;
        Task<bool> OpenAttachment(string fileName, string directory);
        Task<bool> FileExists(string fileName, string directory);
        Task<bool> DeleteFile(string fileName, string directory);
        bool IsAllowedFileSize(string FilePath, int Size);
        string CompressImage(string FilePath, int CompressQuality = 30);
        Task<bool> PermisssionsCheck();
    }   
}
