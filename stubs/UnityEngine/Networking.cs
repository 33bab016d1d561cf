// Stand-in for the Unity engine's web requests (UnityEngine: WWW, WWWForm; UnityEngine.Networking:
// UnityWebRequest); plain, written from what src/ calls. Each is a real HTTP request on a background task
// with a 5 s time-out, written to the log as "[WWW] <METHOD> <url> <fields>"; it is seen as done from the
// frame after it ends.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<string> fields = new List<string>();

        public void AddField(string InName, string InValue) { fields.Add(Uri.EscapeDataString(InName) + "=" + Uri.EscapeDataString(InValue ?? string.Empty)); }

        // application/x-www-form-urlencoded, as Unity sends a form without files.
        internal string Encoded { get { return string.Join("&", fields); } }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly WebResponse response;

        public WWW(string InUrl, WWWForm InForm) { response = WebRequests.Send("POST", InUrl, InForm); }

        public bool isDone { get { return response.Done; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? response.Error : null; } }
        public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(response.Body) : string.Empty; } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? response.Headers : new Dictionary<string, string>(); } }

        /// <summary>
        /// Disposing does nothing in this stub, unlike Unity, which aborts a request still in
        /// progress; here the request runs on and its response is still completed at a later frame.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    internal sealed class WebResponse
    {
        public volatile bool Finished;
        public bool Done;
        public string Error;
        public long Code;
        public byte[] Body = new byte[0];
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public AsyncOperation Operation;
    }

    internal static class WebRequests
    {
        /// <summary>
        /// Every request in this stub is cut off after 5 seconds, unlike Unity, whose web requests
        /// have no time-out unless one is set.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private static readonly List<WebResponse> running = new List<WebResponse>();

        internal static WebResponse Send(string InMethod, string InUrl, WWWForm InForm)
        {
            Debug.Log("[WWW] " + InMethod + " " + InUrl + (InForm != null ? " " + InForm.Encoded : string.Empty));
            WebResponse response = new WebResponse();
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(InMethod), InUrl);
            if (InForm != null) request.Content = new StringContent(InForm.Encoded, null, "application/x-www-form-urlencoded");
            lock (running) running.Add(response);
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage reply = await client.SendAsync(request))
                    {
                        response.Code = (long)reply.StatusCode;
                        response.Body = await reply.Content.ReadAsByteArrayAsync();
                        foreach (var header in reply.Headers) response.Headers[header.Key] = string.Join(", ", header.Value);
                        foreach (var header in reply.Content.Headers) response.Headers[header.Key] = string.Join(", ", header.Value);
                        if (!reply.IsSuccessStatusCode) response.Error = "HTTP/1.1 " + response.Code + " " + reply.ReasonPhrase;
                    }
                }
                catch (TaskCanceledException)
                {
                    response.Error = "Request timeout";
                }
                catch (Exception e)
                {
                    response.Error = e.GetBaseException().Message;
                }
                response.Finished = true;
            });
            return response;
        }

        // Called at the start of a frame on the main thread.
        internal static void CompleteFinished()
        {
            WebResponse[] finished;
            lock (running)
            {
                finished = running.FindAll(r => r.Finished).ToArray();
                running.RemoveAll(r => r.Finished);
            }
            foreach (WebResponse response in finished)
            {
                response.Done = true;
                response.Operation?.Complete();
            }
        }
    }

    public class DownloadHandler
    {
        internal WebResponse m_Response;
        public string text { get { return m_Response.Done ? System.Text.Encoding.UTF8.GetString(m_Response.Body) : null; } }
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private WebResponse response;

        private UnityWebRequest(string InUrl) { url = InUrl; }

        public static UnityWebRequest Get(string InUrl) { return new UnityWebRequest(InUrl); }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get { return response != null && response.Done ? response.Error : null; } }
        public long responseCode { get { return response != null && response.Done ? response.Code : -1; } }

        public AsyncOperation SendWebRequest()
        {
            // A second call sends a new request in this stub, unlike Unity, which throws because a
            // UnityWebRequest can be sent only once.
            response = WebRequests.Send("GET", url, null);
            downloadHandler.m_Response = response;
            response.Operation = new AsyncOperation();
            return response.Operation;
        }

        public void Dispose() { }
    }
}
