// Stand-in for UnityEngine (the Unity engine is the host and is not here): WWW over one HttpClient, AndroidJavaObject records.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Real HTTP through the proxy HTTP_PROXY names (a listener on this machine); without one the host is offline.
    // A coroutine that yields it waits (wall clock) for the answer, so it arrives within the frame.
    public class WWW : CustomYieldInstruction
    {
        internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task m_Task;
        string m_Error;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            m_Task = Run(url, postData);
        }
        internal static async Task<string> Send(string url, byte[] postData)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy")))
                return "offline: no HTTP_PROXY";
            try
            {
                HttpResponseMessage r = postData == null ? await Client.GetAsync(url)
                    : await Client.PostAsync(url, new ByteArrayContent(postData));
                return r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase;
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
