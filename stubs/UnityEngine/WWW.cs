// Stand-in for Unity's UnityEngine.WWW and Caching (the engine is not available here).
// "file://" URLs read the file at once; other URLs go through HttpClient on a background task (GET, or
// POST when data is given) and isDone turns true when the answer (or the failure) is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static int s_Pending;

        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_Bundle;

        // Host side: requests sent and not yet answered.
        public static int pending
        {
            get { return s_Pending; }
        }

        public WWW(string url)
            : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string file = url.Substring("file://".Length);
                if (File.Exists(file))
                {
                    m_Bytes = File.ReadAllBytes(file);
                }
                else
                {
                    m_Error = "Couldn't open file " + file;
                }
                m_Done = true;
                return;
            }
            Interlocked.Increment(ref s_Pending);
            Task.Run(() => Send(url, postData, headers));
        }

        async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
                        {
                            request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                        }
                        else if (!h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            finally
            {
                m_Done = true;
                Interlocked.Decrement(ref s_Pending);
            }
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        public override bool keepWaiting
        {
            get { return !m_Done; }
        }

        public float progress
        {
            // Only 0 or 1 in this stub, unlike Unity, where progress also reports fractional
            // values while the download runs.
            get { return m_Done ? 1f : 0f; }
        }

        // Null when the request went well.
        public string error
        {
            get { return m_Done ? m_Error : null; }
        }

        public byte[] bytes
        {
            get { return m_Done ? m_Bytes : new byte[0]; }
        }

        public string text
        {
            get { return TextAsset.Decode(bytes); }
        }

        // The downloaded bytes read as a bundle's list of assets.
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Done && m_Error == null)
                {
                    // This stub builds the bundle by reading the downloaded bytes as a text list,
                    // unlike Unity, which loads a binary asset bundle.
                    m_Bundle = AssetBundle.FromList(text);
                }
                return m_Bundle;
            }
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where Dispose aborts a running request and frees its
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }

    public static class Caching
    {
        // Downloaded bundles are the game's own files here: nothing else is cached.
        public static bool CleanCache()
        {
            // Deletes nothing and reports success in this stub, unlike Unity, which clears its
            // cache of downloaded asset bundles.
            return true;
        }
    }
}
