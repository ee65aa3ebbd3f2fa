// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine): real HTTP through a shared HttpClient, finished when the loop polls isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        static readonly HttpClient Client = new HttpClient();

        readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        Task<HttpResponseMessage> _task;
        UnityWebRequestAsyncOperation _operation;
        bool _done;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler = null, UploadHandler uploadHandler = null)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer());
        }

        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.data);
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType);
                }
                foreach (var header in _headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                    {
                        message.Content.Headers.Remove(header.Key);
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                _task = Client.SendAsync(message);
            }
            catch (Exception e)
            {
                _task = Task.FromException<HttpResponseMessage>(e);
            }
            _operation = new UnityWebRequestAsyncOperation(this);
            return _operation;
        }

        /// <summary>
        /// Here the request completes only when isDone is read after the HTTP task has ended. That
        /// read fills error, responseCode and the download handler and completes the operation.
        /// Unity finishes requests in its own loop whether or not anything polls them.
        /// </summary>
        public bool isDone
        {
            get
            {
                if (!_done && _task != null && _task.IsCompleted)
                {
                    Finish();
                }
                return _done;
            }
        }

        void Finish()
        {
            _done = true;
            Receive();
            _operation.Complete();
        }

        void Receive()
        {
            if (_task.IsFaulted)
            {
                error = _task.Exception.GetBaseException().Message;
                if (downloadHandler != null)
                {
                    downloadHandler.Receive(new byte[0]);
                }
                return;
            }
            HttpResponseMessage response = _task.Result;
            responseCode = (long)response.StatusCode;
            if (responseCode >= 400)
            {
                error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            if (downloadHandler != null)
            {
                downloadHandler.Receive(response.Content.ReadAsByteArrayAsync().Result);
            }
        }
    }
}
