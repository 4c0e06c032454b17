// Stand-in for the Unity engine (UnityEngine): WWW as a real background HTTP request (HttpClient), WWWForm, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    // Starts at once; a coroutine that yields it resumes on the first frame after it has finished.
    // error is null on success, else a message (non-2xx status, missing file, exception).
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] body = new byte[0];
        string err;
        AssetBundle bundle;

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url, form));
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(url.Substring(7));
                    if (File.Exists(path)) body = await File.ReadAllBytesAsync(path);
                    else err = "Couldn't open file " + path;
                    return;
                }
                using HttpResponseMessage r = form == null
                    ? await client.GetAsync(url)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                body = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { err = (e.InnerException ?? e).Message; }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public string url { get; }
        public bool isDone => task.IsCompleted;
        public string error => isDone ? err : null;
        public byte[] bytes => isDone ? body : new byte[0];
        public string text => isDone ? new UTF8Encoding(false).GetString(body).TrimStart('\uFEFF') : "";
        public AssetBundle assetBundle => isDone && err == null ? bundle ??= new AssetBundle { name = url } : null;
        public void Dispose() { }
    }

    // Holds no real assets: every name is "contained" and loads as a blank placeholder, as Resources does for art.
    public class AssetBundle : Object
    {
        public bool Contains(string name) => !destroyed;
        public Object Load(string name) => Load(name, typeof(GameObject));
        public Object Load(string name, Type type) => typeof(Texture).IsAssignableFrom(type)
            ? new Texture2D(64, 64) { name = name }
            : new GameObject(name, false);
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
