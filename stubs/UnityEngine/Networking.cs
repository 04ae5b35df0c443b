// Stand-in for the Unity engine's web access (UnityWebRequest, UnityWebRequestTexture, WWW): the
// folder in the setting GAME_WEB_DIR stands in for the web. https://HOST/PATH?QUERY is answered
// from the file HOST/PATH there (HOST/PATH/index where that is a folder), 404 when it is missing,
// and a network error when the setting is unset. What is sent (PUT) is stored under
// GAME_DATA_DIR/web and read back from there first.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Web
    {
        public static string Folder => Environment.GetEnvironmentVariable("GAME_WEB_DIR");
        static string SentFolder => Path.Combine(PlayerPrefs.DataFolder, "web");

        static string RelativePath(string url)
        {
            var uri = new Uri(url);
            string path = uri.AbsolutePath.Trim('/');
            return Path.Combine(uri.Host, path);
        }

        /// <summary>The answer to a GET: the body, or null and a status code and error.</summary>
        public static byte[] Get(string url, out long status, out string error)
        {
            status = 0;
            error = null;
            string relative = RelativePath(url);
            string sent = Path.Combine(SentFolder, relative);
            if (Folder == null && !File.Exists(sent))
            {
                error = "Cannot resolve destination host";
                return null;
            }
            string file = File.Exists(sent) ? sent : Path.Combine(Folder ?? "", relative);
            if (Directory.Exists(file)) file = Path.Combine(file, "index");
            if (!File.Exists(file))
            {
                status = 404;
                error = "HTTP/1.1 404 Not Found";
                return new byte[0];
            }
            status = 200;
            return File.ReadAllBytes(file);
        }

        /// <summary>Stores what is sent to the address, to be read back by later requests.</summary>
        public static void Put(string url, byte[] body)
        {
            string file = Path.Combine(SentFolder, RelativePath(url));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, body);
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; }
        public string method { get; }
        readonly byte[] body;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isDone { get; private set; }

        UnityWebRequest(string url, string method, byte[] body)
        {
            this.url = url;
            this.method = method;
            this.body = body;
        }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url, "GET", null);
        public static UnityWebRequest Put(string url, string data) => new UnityWebRequest(url, "PUT", Encoding.UTF8.GetBytes(data));

        public AsyncOperation Send() => SendWebRequest();
        public AsyncOperation SendWebRequest()
        {
            if (method == "PUT")
            {
                Web.Put(url, body);
                responseCode = 200;
            }
            else
            {
                downloadHandler.data = Web.Get(url, out long status, out string failure);
                responseCode = status;
                error = failure;
                isNetworkError = status == 0;
            }
            isDone = true;
            return new AsyncOperation();
        }

        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string url) => UnityWebRequest.Get(url);
    }
}

namespace UnityEngine
{
    public class WWW : AsyncOperation
    {
        public string url { get; }
        public string error { get; }
        public byte[] bytes { get; }

        public WWW(string url)
        {
            this.url = url;
            bytes = Web.Get(url, out long status, out string failure);
            if (status != 200) bytes = null;
            error = failure;
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                return bytes != null && t.LoadImage(bytes) ? t : null;
            }
        }
    }
}
