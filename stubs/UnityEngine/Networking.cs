// Stand-in for Unity's networking (UnityEngine.Networking): real HTTP through System.Net.Http.
// The answer comes in the background; the request takes it in when the frame loop asks isDone,
// so handlers and callbacks only run on the loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url;
        public string method;
        public DownloadHandler downloadHandler;
        public UploadHandler uploadHandler;
        public bool chunkedTransfer;

        public UnityWebRequest(string url, string method = "GET")
        {
            this.url = url;
            this.method = method;
        }

        /// <summary>0 while there is no answer, and when there was no connection.</summary>
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            return Post(uri, Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData)), "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            foreach (IMultipartFormSection section in multipartFormSections)
                form.Add(new ByteArrayContent(section.sectionData), section.sectionName);
            return Post(uri, form.ReadAsByteArrayAsync().Result, form.Headers.ContentType.ToString());
        }

        static UnityWebRequest Post(string uri, byte[] body, string contentType)
        {
            return new UnityWebRequest(uri, "POST")
            {
                uploadHandler = new UploadHandlerRaw(body) { contentType = contentType },
                downloadHandler = new DownloadHandlerBuffer(),
            };
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null)
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
                message.Headers.TransferEncodingChunked = chunkedTransfer;
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (message.Content != null && header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(header.Value);
                else
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            return new UnityWebRequestAsyncOperation(this, Send(message));
        }

        static async Task<(int code, byte[] body)> Send(HttpRequestMessage message)
        {
            try
            {
                using HttpResponseMessage response = await client.SendAsync(message);
                return ((int)response.StatusCode, await response.Content.ReadAsByteArrayAsync());
            }
            catch (HttpRequestException)
            {
                return (0, null);
            }
        }

        internal void Receive((int code, byte[] body) answer)
        {
            responseCode = answer.code;
            isNetworkError = answer.code == 0;
            if (answer.body != null)
                downloadHandler?.ReceiveData(answer.body);
        }

        public void Dispose()
        {
            // Only drops the handler references; Unity's Dispose also disposes the handlers and
            // frees the request's native resources.
            downloadHandler = null;
            uploadHandler = null;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;
        readonly Task<(int, byte[])> answer;
        bool received;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request, Task<(int, byte[])> answer)
        {
            this.request = request;
            this.answer = answer;
        }

        public override bool isDone
        {
            get
            {
                if (!received && answer.IsCompleted)
                {
                    received = true;
                    request.Receive(answer.Result);
                }
                return received;
            }
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; private set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);

        protected internal virtual void ReceiveData(byte[] body) => data = body;
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;

        public DownloadHandlerFile(string path) => this.path = path;

        /// <summary>
        /// Writes the whole body at once when the answer is taken in and keeps no data; Unity
        /// writes to the file as the download arrives.
        /// </summary>
        protected internal override void ReceiveData(byte[] body) => File.WriteAllBytes(path, body);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>
        /// The readable argument is ignored; in Unity it decides whether the texture keeps a copy
        /// that scripts can read.
        /// </summary>
        public DownloadHandlerTexture(bool readable)
        {
        }

        /// <summary>
        /// A new texture around the raw bytes on every read; Unity decodes the image.
        /// </summary>
        public Texture2D texture => new Texture2D { data = data };
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly uint crc;

        /// <summary>
        /// The url argument is ignored in this stub.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) => this.crc = crc;

        /// <summary>As in Unity, a nonzero crc must match the data's CRC-32, or no bundle is loaded.</summary>
        public AssetBundle assetBundle => crc != 0 && data != null && System.IO.Hashing.Crc32.HashToUInt32(data) != crc ? null : new AssetBundle { data = data };
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        /// <summary>
        /// Both arguments are ignored and nothing is decoded: audioClip wraps the raw bytes, where
        /// Unity decodes them as the given audio type.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
        }

        public AudioClip audioClip => new AudioClip { data = data };

        public static AudioClip GetContent(UnityWebRequest www) => ((DownloadHandlerAudioClip)www.downloadHandler).audioClip;
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public MultipartFormDataSection(string name, string data)
        {
            sectionName = name;
            sectionData = Encoding.UTF8.GetBytes(data);
        }

        public string sectionName { get; }
        public byte[] sectionData { get; }
    }
}
