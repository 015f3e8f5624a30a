// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP GET, or form POST, with HttpClient.
// It follows the system proxy settings (http_proxy), which is how the game's URLs reach a server on
// this machine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        private readonly string url;
        private readonly Task request;

        public string text = string.Empty;
        /// <summary>Null on success, else what went wrong.</summary>
        public string error;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            request = Task.Run(() => Fetch(form));
        }

        private async Task Fetch(WWWForm form)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = form == null
                           ? await client.GetAsync(url)
                           : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public AudioClip audioClip
        {
            get { return new AudioClip { name = url }; }
        }

        /// <summary>Game time stands still until the request is done.</summary>
        internal void Wait()
        {
            request.Wait();
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
