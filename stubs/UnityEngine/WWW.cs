// Stand-in for Unity's WWW: a real HTTP GET, done within the constructor.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The download is over when the constructor returns; a coroutine that yields it goes on at the
    /// next frame.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        readonly string m_Url;
        readonly byte[] m_Bytes = new byte[0];
        readonly string m_Error;
        Texture2D m_Texture;

        public WWW(string url)
        {
            m_Url = url;
            try
            {
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public bool isDone { get { return true; } }

        /// <summary>
        /// Null on success.
        /// </summary>
        public string error { get { return m_Error; } }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

        /// <summary>
        /// The body as a texture named after the last segment of the URL; null if not a PNG.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    Uri uri;
                    var path = Uri.TryCreate(m_Url, UriKind.Absolute, out uri) ? Uri.UnescapeDataString(uri.AbsolutePath) : m_Url;
                    m_Texture = Texture2D.FromPng(m_Bytes, Path.GetFileNameWithoutExtension(path));
                }
                return m_Texture;
            }
        }
    }
}
