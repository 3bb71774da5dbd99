// Stands in for the Unity engine: WWWForm and UnityWebRequest, doing real HTTP through one HttpClient.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Form fields and files for UnityWebRequest.Post.</summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string name, byte[] contents, string fileName, string mimeType)> files =
            new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) =>
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) =>
            files.Add((fieldName, contents, fileName, mimeType));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    /// <summary>Becomes done (progress 1) once the request has finished and its results are set.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>When set (e.g. http://127.0.0.1:5080), replaces the scheme, host and port of every request URL.</summary>
        private const string ServerUrlVariable = "GAME_SERVER_URL";

        private static readonly HttpClient client = new HttpClient();
        private string url;
        private WWWForm form;

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string url, WWWForm form) =>
            new UnityWebRequest { url = url, form = form };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            // The request runs on a thread-pool task, so the results and isDone are set from that
            // thread while frames go on; in Unity the engine drives the request and updates the
            // operation on the main thread.
            Task.Run(() => Run(op));
            return op;
        }

        private async Task Run(UnityWebRequestAsyncOperation op)
        {
            try
            {
                using (HttpContent content = BuildContent(form))
                using (HttpResponseMessage response = await client.PostAsync(Rewrite(url), content))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        isHttpError = true;
                        error = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}";
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            Thread.MemoryBarrier(); // results are visible before isDone
            op.progress = 1f;
            op.isDone = true;
        }

        private static HttpContent BuildContent(WWWForm form)
        {
            if (form.files.Count == 0) return new FormUrlEncodedContent(form.fields);
            var multipart = new MultipartFormDataContent();
            foreach (var field in form.fields) multipart.Add(new StringContent(field.Value), field.Key);
            foreach (var file in form.files)
            {
                var bytes = new ByteArrayContent(file.contents);
                bytes.Headers.ContentType = MediaTypeHeaderValue.Parse(file.mimeType);
                multipart.Add(bytes, file.name, file.fileName);
            }
            return multipart;
        }

        /// <summary>
        /// Every request URL is sent to the server named in GAME_SERVER_URL when that variable is
        /// set, keeping only the URL's path and query; Unity sends requests to the URL exactly as
        /// given.
        /// </summary>
        private static Uri Rewrite(string url)
        {
            var original = new Uri(url);
            string server = Environment.GetEnvironmentVariable(ServerUrlVariable);
            if (string.IsNullOrEmpty(server)) return original;
            var target = new Uri(server);
            return new UriBuilder(original) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri;
        }

        /// <summary>Nothing to free: the request's content and response are disposed when it finishes.</summary>
        public void Dispose() { }
    }
}
