// Stand-in for UnityEngine.WWW and WWWForm: the request runs to completion in the constructor (so
// `yield return www` resumes on the next frame). http(s):// goes through HttpClient with the default
// proxy of the moment (the standard proxy setting can point the game's hosts at the server stand-in);
// file:// reads the file from disk. A form is posted as multipart/form-data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's WWW, which is IDisposable and also offers members such as responseHeaders,
    /// this stub has no Dispose and gives no response headers.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);

        readonly byte[] data = new byte[0];
        readonly string failure;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            var uri = new Uri(url);
            if (uri.IsFile)
            {
                string path = uri.LocalPath;
                if (File.Exists(path)) data = File.ReadAllBytes(path);
                else failure = "Couldn't open file " + path;
            }
            else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                failure = Fetch(uri, form, out data);
            else
                throw new NotImplementedException("WWW supports http, https and file URLs only: " + url);
            isDone = true;
        }

        static string Fetch(Uri uri, WWWForm form, out byte[] body)
        {
            body = new byte[0];
            var handler = new HttpClientHandler { UseProxy = true, Proxy = HttpClient.DefaultProxy };
            using (var client = new HttpClient(handler) { Timeout = Timeout })
            using (var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri))
            {
                if (form != null) request.Content = form.Content();
                try
                {
                    using (HttpResponseMessage response = client.Send(request))
                    using (var buffer = new MemoryStream())
                    {
                        response.Content.ReadAsStream().CopyTo(buffer);
                        body = buffer.ToArray();
                        int code = (int)response.StatusCode;
                        return code >= 400 ? (code + " " + response.ReasonPhrase).Trim() : null;
                    }
                }
                catch (HttpRequestException e)
                {
                    if (e.HttpRequestError == HttpRequestError.NameResolutionError) return "Cannot resolve destination host";
                    if (e.HttpRequestError == HttpRequestError.ConnectionError) return "Cannot connect to destination host";
                    return e.Message;
                }
                catch (TaskCanceledException)
                {
                    return "Request timeout";
                }
            }
        }

        public bool isDone { get; private set; }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return failure; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        /// <summary>A new texture decoded from the bytes on every read, as Unity's WWW.texture does.</summary>
        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(data);
                return tex;
            }
        }
    }

    /// <summary>
    /// Only AddBinaryData is offered here, and it has no mimeType parameter, so every part is sent
    /// as application/octet-stream. Unity's WWWForm also has AddField and takes an optional
    /// mimeType.
    /// </summary>
    public sealed class WWWForm
    {
        readonly List<(string field, byte[] contents, string fileName)> files = new List<(string, byte[], string)>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            files.Add((fieldName, contents, fileName));
        }

        internal HttpContent Content()
        {
            var content = new MultipartFormDataContent();
            foreach (var f in files)
            {
                var part = new ByteArrayContent(f.contents);
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                content.Add(part, f.field, f.fileName);
            }
            return content;
        }
    }
}
