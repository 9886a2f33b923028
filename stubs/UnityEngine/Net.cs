// Stand-in for UnityEngine (the Unity engine is the host and is not here): WWW over HttpClient (through HTTP_PROXY only), AndroidJavaObject records.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Real HTTP only through the proxy HTTP_PROXY names (a listener on this machine): no other proxy setting, no
    // bypass list, no direct connection; without HTTP_PROXY the host is offline.
    // A coroutine that yields it waits (wall clock) for the answer, so it arrives within the frame.
    public class WWW : CustomYieldInstruction
    {
        readonly Task m_Task;
        string m_Error;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            m_Task = Run(url, postData);
        }
        internal static async Task<string> Send(string url, byte[] postData)
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            if (string.IsNullOrEmpty(proxy))
                return "offline: no HTTP_PROXY";
            try
            {
                using (HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true }) { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage r = postData == null ? await client.GetAsync(url)
                        : await client.PostAsync(url, new ByteArrayContent(postData));
                    return r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { return e.Message; }
        }
        async Task Run(string u, byte[] post) { m_Error = await Send(u, post); }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public string error { get { return isDone ? m_Error : null; } }
        public Texture2D texture { get { return new Texture2D(); } }
        public override bool keepWaiting { get { m_Task.Wait(); return false; } }
    }

    // No device here: each call is recorded (Calls) and printed.
    public class AndroidJavaObject
    {
        public static readonly List<string> Calls = new List<string>();
        readonly string m_Name;
        public AndroidJavaObject(string className, params object[] args) { m_Name = className; Record("new", args); }
        protected void Record(string what, object[] args)
        {
            string line = "AndroidJava " + m_Name + "." + what + "(" + string.Join(", ", args ?? new object[0]) + ")";
            Calls.Add(line);
            Debug.Log(line);
        }
        public void Call(string method, params object[] args) { Record(method, args); }
    }
}

namespace UnityEngine.Networking
{
    // Only named in a `using`.
    internal class Placeholder { }
}
