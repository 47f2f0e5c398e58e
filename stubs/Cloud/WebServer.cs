// Stand-in for the vendor's web server (DD library and program downloads, version queries) and its
// licence answers: it serves the files placed in a folder on this machine, a URL's path naming the
// file under that folder (its host and query play no part); the licence server behind it refuses.
using System;
using System.IO;

namespace DaltaNor.Stubs.Cloud
{
    public class WebServer
    {
        readonly string _root;

        public WebServer(string root)
        {
            _root = root;
        }

        string FileOf(string url) => Path.Combine(_root, new Uri(url).AbsolutePath.TrimStart('/'));

        /// <summary>
        /// The served file and its length in decimal; a missing file answers an empty stream and "0".
        /// </summary>
        public Stream Open(string url, ref string contentLength)
        {
            var file = new FileInfo(FileOf(url));
            contentLength = file.Exists ? file.Length.ToString() : "0";
            return file.Exists ? file.OpenRead() : Stream.Null;
        }

        /// <summary>
        /// The first line of a served text file, "" when there is none.
        /// </summary>
        public string Text(string url)
        {
            string file = FileOf(url);
            return File.Exists(file) ? (new StringReader(File.ReadAllText(file)).ReadLine() ?? "").Trim() : "";
        }

        /// <summary>
        /// Copies the served file to path, reporting the part done (0..1); false when there is none.
        /// </summary>
        public bool Download(string url, string path, Action<double> progress)
        {
            string length = null;
            using (var source = Open(url, ref length))
            {
                if (length == "0")
                    return false;
                using (var target = File.Create(path))
                {
                    var buffer = new byte[4096];
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, read);
                        progress((double)target.Length / source.Length);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Licence server: no licence is ever found, which the app reads as 255 ("contact support").
        /// </summary>
        public byte DDLibraryRemaining(string licenseId, string password) => 255;
    }
}
