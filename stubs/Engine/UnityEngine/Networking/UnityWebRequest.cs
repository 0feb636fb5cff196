// Stand-in for the Unity engine: UnityEngine.Networking.UnityWebRequest, doing real HTTP through one shared System.Net.Http.HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Unity also has DataProcessingError, which this stub never reports.
        /// </summary>
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        /// <summary>
        /// HttpClient gives up after its default 100 seconds, which is reported as ConnectionError
        /// with that exception's message; Unity's timeout defaults to 0, meaning none.
        /// </summary>
        private static readonly HttpClient s_Client = new HttpClient();

        private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        private byte[] m_Body;
        private UnityWebRequestAsyncOperation m_Operation;
        private volatile bool m_IsDone;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            downloadHandler = new DownloadHandler();
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public Result result { get; private set; }

        public string error { get; private set; }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        // Unity's legacy form post: the string is the form-encoded body as given.
        public static UnityWebRequest Post(string uri, string postData)
        {
            return WithBody(uri, "POST", Encoding.UTF8.GetBytes(postData ?? ""), "application/x-www-form-urlencoded");
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest request = WithBody(uri, "POST", formData.data, null);
            foreach (KeyValuePair<string, string> header in formData.headers)
            {
                request.SetRequestHeader(header.Key, header.Value);
            }
            return request;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValuePair<string, string> field in formFields)
            {
                form.AddField(field.Key, field.Value);
            }
            return Post(uri, form);
        }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            return Post(uri, multipartFormSections, GenerateBoundary());
        }

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            byte[] body = SerializeFormSections(multipartFormSections, boundary);
            string contentType = "multipart/form-data; boundary=" + Encoding.UTF8.GetString(boundary);
            return WithBody(uri, "POST", body, contentType);
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return WithBody(uri, "PUT", bodyData, "application/octet-stream");
        }

        public static byte[] GenerateBoundary()
        {
            return Encoding.ASCII.GetBytes(Guid.NewGuid().ToString("N"));
        }

        public static byte[] SerializeFormSections(List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            string dashes = "--" + Encoding.UTF8.GetString(boundary);
            List<byte> body = new List<byte>();
            foreach (IMultipartFormSection section in multipartFormSections)
            {
                StringBuilder head = new StringBuilder();
                head.Append(dashes).Append("\r\n");
                head.Append("Content-Disposition: form-data");
                if (!string.IsNullOrEmpty(section.sectionName))
                {
                    head.Append("; name=\"").Append(section.sectionName).Append('"');
                }
                head.Append("\r\n");
                if (!string.IsNullOrEmpty(section.contentType))
                {
                    head.Append("Content-Type: ").Append(section.contentType).Append("\r\n");
                }
                head.Append("\r\n");
                body.AddRange(Encoding.UTF8.GetBytes(head.ToString()));
                if (section.sectionData != null)
                {
                    body.AddRange(section.sectionData);
                }
                body.AddRange(Encoding.UTF8.GetBytes("\r\n"));
            }
            body.AddRange(Encoding.UTF8.GetBytes(dashes + "--\r\n"));
            return body.ToArray();
        }

        public void SetRequestHeader(string name, string value)
        {
            m_Headers[name] = value;
        }

        // Starts the exchange on a background task; isDone turns true (and Engine.PendingWebRequests drops) when it ends.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Unity throws on a second send, but calling this again here starts another exchange
            // on the same request.
            m_Operation = new UnityWebRequestAsyncOperation(this);
            result = Result.InProgress;
            Interlocked.Increment(ref Engine.s_pendingWebRequests);
            Task.Run(Exchange);
            return m_Operation;
        }

        /// <summary>
        /// Empty here; Unity's Dispose releases the resources the request holds.
        /// </summary>
        public void Dispose()
        {
        }

        private static UnityWebRequest WithBody(string uri, string method, byte[] body, string contentType)
        {
            UnityWebRequest request = new UnityWebRequest(uri, method);
            request.m_Body = body ?? new byte[0];
            if (contentType != null)
            {
                request.SetRequestHeader("Content-Type", contentType);
            }
            return request;
        }

        private HttpRequestMessage BuildMessage()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (m_Body != null)
            {
                message.Content = new ByteArrayContent(m_Body);
            }
            foreach (KeyValuePair<string, string> header in m_Headers)
            {
                if (message.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                else
                {
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        private async Task Exchange()
        {
            Result outcome;
            string message = null;
            long code = 0;
            byte[] data = new byte[0];
            try
            {
                using (HttpRequestMessage request = BuildMessage())
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    code = (long)response.StatusCode;
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (code >= 400)
                    {
                        outcome = Result.ProtocolError;
                        message = "HTTP/" + response.Version.ToString(2) + " " + code + " " + response.ReasonPhrase;
                    }
                    else
                    {
                        outcome = Result.Success;
                    }
                }
            }
            catch (HttpRequestException)
            {
                outcome = Result.ConnectionError;
                message = "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                outcome = Result.ConnectionError;
                message = e.Message;
            }

            if (downloadHandler != null)
            {
                downloadHandler.SetData(data);
            }
            error = message;
            result = outcome;
            m_IsDone = true;
            m_Operation.Complete();
            Interlocked.Decrement(ref Engine.s_pendingWebRequests);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly TaskCompletionSource<bool> m_Done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }

        // The continuation runs on the awaiting thread's context (the loop's, inside Engine.Step).
        public TaskAwaiter GetAwaiter()
        {
            return ((Task)m_Done.Task).GetAwaiter();
        }

        internal void Complete()
        {
            m_Done.TrySetResult(true);
        }
    }

    public class DownloadHandler
    {
        private volatile byte[] m_Data;

        public string text
        {
            get { return m_Data == null ? "" : Encoding.UTF8.GetString(m_Data); }
        }

        internal void SetData(byte[] bytes)
        {
            m_Data = bytes;
        }
    }
}
