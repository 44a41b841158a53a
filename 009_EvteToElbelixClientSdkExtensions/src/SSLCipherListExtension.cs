/*
 * Splits a colon-separated cipher list into TLS 1.1 and TLS 1.2 flags plus a string of the
 * remaining entries, dropping SSLv2, SSLv3 and TLSv1 tokens.
 */
using System;
using System.Linq;
using System.Text;

namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class SSLCipherListExtension
    {
        public static bool ParseSSLCipherList(this string @this, out bool tlsv1_1Enabled, out bool tlsv1_2Enabled, out string cipherString) {
            tlsv1_1Enabled = false;
            tlsv1_2Enabled = false;
            // Null or empty input gives a null cipher string and false; the flags are set
            // beforehand so every out value is assigned.
            if (string.IsNullOrEmpty(@this))
            {
                cipherString = null;
                return false;
            }

            StringBuilder stringBuilder = new StringBuilder();

            string[] cipherParts = @this.Split(':');
            foreach (string cipherPart in cipherParts)
            {
                if ((cipherPart == "SSLv2") || (cipherPart == "SSLv3") || (cipherPart == "TLSv1"))
                {
                    continue;
                }
                else if (cipherPart == "TLSv1.1")
                {
                    tlsv1_1Enabled = true;
                }
                else if (cipherPart == "TLSv1.2")
                {
                    tlsv1_2Enabled = true;
                }
                else
                {
                    // Each kept token gets a leading colon, so "TLSv1.2:AES256:TLSv1" yields
                    // ":AES256" with tlsv1_2Enabled true.
                    stringBuilder.Append(':');
                    stringBuilder.Append(cipherPart);
                }
            }

            cipherString = stringBuilder.ToString();
            return true;
        }
    }
}
