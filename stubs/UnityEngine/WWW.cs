// Stand-in for Unity's WWW download (UnityEngine.WWW): fetches the URL with HttpClient; a coroutine
// that yields it waits until the download is done. An unreachable address or an HTTP failure gives
// its error, with no bytes and no texture.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            download = http.GetByteArrayAsync(url);
        }

        public bool isDone => download.IsCompleted;
        public override bool keepWaiting => !isDone;

        public string error => download.IsFaulted ? download.Exception.GetBaseException().Message : download.IsCanceled ? "Request timeout" : null;

        public byte[] bytes => download.IsCompletedSuccessfully ? download.Result : new byte[0];

        /// <summary>The downloaded image, or null when what came is not a PNG or JPEG image.</summary>
        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                return texture.LoadImage(bytes) ? texture : null;
            }
        }
    }
}
