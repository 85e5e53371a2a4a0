// Stand-in for the Unity engine: web requests, sent for real with .NET's HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, int i)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, i.ToString()));
        }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation
    {
    }

    public class UnityWebRequest
    {
        /// <summary>
        /// Every request gives up after 10 seconds, where Unity's default timeout of 0 waits
        /// without limit.
        /// </summary>
        static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        string method;
        HttpContent form;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        public bool isNetworkError;
        public bool isHttpError;
        public string error;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            return new UnityWebRequest(uri, "POST") { form = new FormUrlEncodedContent(form.fields), downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        // Sends at once, so the request is done when the coroutine yields on it.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
            request.Content = form ?? (uploadHandler == null ? null : new ByteArrayContent(uploadHandler.data));
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                {
                    // A header the request refuses goes on the body's headers, so with no body it
                    // is dropped, while Unity sends it either way.
                    request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            try
            {
                using (HttpResponseMessage response = client.Send(request))
                {
                    string body = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                    if (downloadHandler != null)
                    {
                        downloadHandler.text = body;
                    }
                    isHttpError = !response.IsSuccessStatusCode;
                    error = isHttpError ? "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase : null;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }
    }
}
