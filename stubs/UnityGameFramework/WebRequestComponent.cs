// Stand-in for Game Framework's web request component (UnityGameFramework.Runtime.WebRequestComponent): a real
// HTTP GET (3 s timeout) off the main thread; the next Update waits for it (frames are a fixed step, not wall time,
// so the result always comes one frame later) and fires the result as an event on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityGameFramework.Runtime
{
    public sealed class WebRequestComponent : GameFrameworkComponent
    {
        private static readonly HttpClient s_HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        private readonly ConcurrentQueue<Action> m_Results = new ConcurrentQueue<Action>();
        private readonly List<Task> m_Requests = new List<Task>();

        public void AddWebRequest(string webRequestUri, object userData = null)
        {
            m_Requests.Add(Task.Run(async () =>
            {
                string errorMessage;
                try
                {
                    using (HttpResponseMessage response = await s_HttpClient.GetAsync(webRequestUri))
                    {
                        byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                        if (response.IsSuccessStatusCode)
                        {
                            m_Results.Enqueue(() => Fire(WebRequestSuccessEventArgs.Create(bytes, userData)));
                            return;
                        }
                        errorMessage = "HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception exception)
                {
                    errorMessage = exception is TaskCanceledException ? "Timeout after 3 seconds." : exception.Message;
                }
                m_Results.Enqueue(() =>
                {
                    GameFramework.Log.Warning("Web request '{0}' failure: {1}", webRequestUri, errorMessage);
                    Fire(WebRequestFailureEventArgs.Create(errorMessage, userData));
                });
            }));
        }

        private void Fire(GameFramework.Event.GameEventArgs e)
        {
            GameEntry.GetComponent<EventComponent>().Fire(this, e);
        }

        private void Update()
        {
            if (m_Requests.Count > 0)
            {
                Task.WaitAll(m_Requests.ToArray());
                m_Requests.Clear();
            }
            Action result;
            while (m_Results.TryDequeue(out result))
            {
                result();
            }
        }
    }
}
