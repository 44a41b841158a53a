/*
 * Builds and normalizes server addresses from typed strings, adding https when no scheme is given
 * and rejecting any text with non-ASCII characters. BuildHttpsUri builds on BuildUri: an http
 * address is rebuilt from its host and port under https, and other schemes are refused. The other
 * helpers compose an evteto-view launch string from a server Uri, split user info out of
 * kiosk-style addresses, join paths, cut a Uri down to its authority and compare host and port.
 */
using System;
using System.Linq;
using System.Text;

namespace EvteTo.Elbelix.Client.Extensions
{
    /// <summary>
    /// Helpers for building server addresses and evteto-view launch addresses.
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Returns null for null or empty input, for text UriBuilder rejects, and for any non-ASCII
        /// text. Otherwise it returns a Uri that uses https unless a scheme was typed.
        /// </summary>
        public static Uri BuildUri(this string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            if (!name.Contains(Uri.SchemeDelimiter))
            {
                // no scheme specified
                name = Uri.UriSchemeHttps + Uri.SchemeDelimiter + name;
            }

            try
            {
                Uri uri = new UriBuilder(name).Uri;
                // invalid characters in url name are UTF8 encoded by default
                // and count extra than one bytes.
                int nameByteCount = Encoding.UTF8.GetByteCount(name);
                // UTF-8 uses more than one byte for each non-ASCII character, so a mismatch means
                // such a character is present: "héllo.com" has 9 characters but 10 bytes and gives
                // null.
                if (nameByteCount != name.Length)
                {
                    return null;
                }
                return uri;
            }
            catch
            {
                // UriBuilder throws on malformed input, and that also becomes null.
                return null;
            }
        }

        public static Uri BuildHttpsUri(this string name)
        {
            var uri = name.BuildUri();
            if (uri != null)
            {
                if (Uri.UriSchemeHttp.Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    return uri.Authority.BuildUri();
                }
                else if (!Uri.UriSchemeHttps.Equals(uri.Scheme, StringComparison.OrdinalIgnoreCase))
                {
                    // Any scheme other than http or https gives null, while a null from BuildUri
                    // passes through unchanged.
                    return null;
                }
            }
            return uri;
        }


        /// <summary>
        /// Port -1 makes UriBuilder leave the port out, so a server on its default port gives a
        /// launch address with the host only. entitlementId becomes the path and userName the user
        /// info. A null url throws inside the try and, like any other failure, gives null.
        /// </summary>
        public static string BuildEvteToViewUri(this Uri url, string userName = null, string entitlementId = null, string query = null)
        {
            try
            {
                var evtetoViewUri = new UriBuilder
                {
                    Scheme = "evteto-view",
                    Host = url.Host,
                    Port = url.IsDefaultPort ? -1 : url.Port,
                    UserName = userName,
                    Path = entitlementId,
                    Query = query,
                };
                return evtetoViewUri.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Determines whether the given url starts with https
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool IsSecureUrl(this string url) =>
            url?.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ?? false;

        public static void Open(this Uri uri, bool unescape = true)
        {
            // Passes the string form of the Uri on to OpenUri, along with the unescape flag.
            uri.ToString().OpenUri(unescape);
        }

        public static string CanonicalizeUserInfo(this string uri, out string userInfo)
        {
            userInfo = null;

            // force trim a leading scheme delimiter for kiosk url like domain://userinfo@host
            var elements = uri.Split(Uri.SchemeDelimiter);
            if (elements.Length < 2)
            {
                return uri;
            }
            var scheme = elements[0];
            elements = string.Join(Uri.SchemeDelimiter, elements.Skip(1)).Split("/");
            if (elements.Length < 2)
            {
                elements = elements[0].Split('@');
                userInfo = Uri.UnescapeDataString(string.Join('@', elements.SkipLast(1)));
                return scheme + Uri.SchemeDelimiter + elements.Last();
            }

            var rest = string.Join('/', elements.Skip(1));

            elements = elements[0].Split('@');
            userInfo = Uri.UnescapeDataString(string.Join('@', elements.SkipLast(1)));

            return scheme + Uri.SchemeDelimiter + elements.Last() + '/' + rest;
        }
        public static void AppendPath(this UriBuilder uriBuilder, string relativePath)
        {
            // Gives one slash at the join when the relative path has at most one leading slash:
            // Path "/api" plus "/v1" gives "/api/v1".
            string endPath = uriBuilder.Path.EndsWith("/") ? uriBuilder.Path : uriBuilder.Path + "/";
            string frontPath = relativePath.StartsWith("/") ? relativePath.Substring(1) : relativePath;
            uriBuilder.Path = endPath + frontPath;
        }

        public static Uri Authority(this Uri uri)
        {
            if (uri == null)
                return null;

            return new UriBuilder(uri.GetLeftPart(UriPartial.Authority)).Uri;
        }

        public static bool IsSameHostAndPort(this Uri uri1, Uri uri2)
        {
            // Compares only host and port, ignoring case, so the scheme, path and query play no
            // part.
            return Uri.Compare(uri1, uri2,
                UriComponents.HostAndPort,
                UriFormat.SafeUnescaped,
                StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
