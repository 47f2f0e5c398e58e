using System;
using System.IO;

namespace DaltaNor.Host
{
    public partial class NativeServices
    {
        public Stream OpenWebStream(string url, ref string contentLength) => throw new NotSupportedException("web server: not joined yet");
        public string GetAppVersion() => throw new NotSupportedException("web server: not joined yet");
        public string GetDDLibraryVersion() => throw new NotSupportedException("web server: not joined yet");
        public byte GetDDLibraryRemaining(string licenseId, string password) => throw new NotSupportedException("licence server: not joined yet");
        public bool DownloadDDLibraryApp() => throw new NotSupportedException("web server: not joined yet");
    }
}
