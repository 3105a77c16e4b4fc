// Stand-in for the Unity engine (UnityEngine.Networking, not rebuilt here): UnityWebRequest reading local files
// (a path or a file:// URL) synchronously; anything else fails.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        /// <summary>
        /// This runs synchronously and returns void, while Unity's returns an async operation.
        /// </summary>
        public void SendWebRequest()
        {
            try
            {
                string path = Uri.TryCreate(url, UriKind.Absolute, out var u) && u.IsFile ? u.LocalPath : url;
                downloadHandler.text = File.ReadAllText(path);
            }
            catch (Exception e) { error = e.Message; }
            isDone = true;
        }
        public void Dispose() { }
    }
}
