using System;

namespace DALogic.Web
{
    public static class WebStringUtils
    {
        /// <summary>
        /// True for an absolute http or https address, e.g. "https://example.org/help".
        /// </summary>
        public static bool IsUrlValid(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
