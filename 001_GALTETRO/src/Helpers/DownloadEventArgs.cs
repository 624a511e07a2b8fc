/*
 * Carries the outcome of a download to event handlers: either a saved flag with the file path, or
 * the exception that stopped it.
 */
using System;

namespace GALTETRO.Helpers
{
    public class DownloadEventArgs : EventArgs
    {
        public bool Saved { get; set; }
        public string Path { get; set; }
        public Exception Exception { get; set; }

        public DownloadEventArgs(bool saved, string path)
        {
            Saved = saved;
            Path = path;
        }

        public DownloadEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
