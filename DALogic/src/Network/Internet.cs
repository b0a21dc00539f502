using System.Net;
using System.Text;

namespace DALogic.Network
{
    public static class Internet
    {
        /// <summary>
        /// Downloads the address and returns its body as UTF-8 text.
        /// </summary>
        public static string DownloadFile(string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(url);
            }
        }
    }
}
