using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class UserAccountExtensions
    {
        #region  UPN, SAM and KioskUser

        /// <summary>
        /// Prefix for kiosk names built from a MAC address: ToKioskUserAccount adds it and
        /// IsValidKioskUsername checks for it.
        /// </summary>
        const string ClientAuthMacPrefix = "CM-";

        /// <summary>
        /// Second kiosk prefix: names that carry it pass IsValidKioskUsername and fail
        /// IsValidUsername.
        /// </summary>
        const string ClientAuthCustomPrefix = "Custom-";

        /// <summary>
        /// user@domain
        /// </summary>
        public static bool IsUserPrincipalName(this string userAccount)
        {
            if (string.IsNullOrEmpty(userAccount))
                return false;

            return Regex.Match(userAccount, @"^([\w][\w-.#!\$\\]*)@([\w][a-zA-Z0-9-.]*)$").Success;
        }

        /// <summary>
        /// domain\user
        /// </summary>
        public static bool IsSAMAccountName(this string userAccount)
        {
            if (string.IsNullOrEmpty(userAccount))
                return false;

            return Regex.Match(userAccount, @"^([^\.\/*?:|<>\\\""][^\/*?:|<>\\\""]{0,61})\\([\w][\w-.#!\$]*)$").Success;
        }

        /// <summary>
        /// Requires 3 to 63 characters from letters, digits, '-' and '.', with no '.' first and a
        /// letter or digit last, so "ab" is too short.
        /// </summary>
        public static bool IsValidDomain(this string domain)
        {
            if (string.IsNullOrEmpty(domain))
                return false;

            // Matches the flat domain name, e.g. w2k12-view.local15
            return Regex.Match(domain, @"^[a-zA-Z0-9-][a-zA-Z0-9-.]{1,61}[a-zA-Z0-9]$").Success;
        }

        public static bool IsValidUsername(this string username)
        {
            // A name over 64 characters, or one starting with either kiosk prefix in any case, is
            // not an ordinary username.
            if (string.IsNullOrEmpty(username) ||
                username.Length > 64 ||
                username.StartsWith(ClientAuthCustomPrefix, StringComparison.CurrentCultureIgnoreCase) ||
                username.StartsWith(ClientAuthMacPrefix, StringComparison.CurrentCultureIgnoreCase))
                return false;

            // Reserved characters.
            if (username.Any(c => "\"/\\[]:;|=,+*?<>".Contains(c)))
                return false;

            return true;
        }

        public static bool IsValidKioskUsername(this string username)
        {
            if (string.IsNullOrEmpty(username) ||
                username.Length > 64)
            {
                return false;
            }

            // Matches CM- in any case, then six two-digit hex groups separated by ':' or '_'.
            if (Regex.Match(username, @"^([cC][mM])-((([0-9a-fA-F]{2}[_:])){5})([0-9a-fA-F]{2})$").Success)
            {
                return true;
            }

            if (username.StartsWith(ClientAuthCustomPrefix, StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        public static void NormalizeUser(this string user, string domain, out string userNorm, out string domainNorm)
        {
            if (string.IsNullOrEmpty(user))
            {
                userNorm = user;
                domainNorm = domain;
                return;
            }

            // Derive the account by parsing the username and domain name (if specified)
            if (user.IsUserPrincipalName())
            {
                userNorm = user;
                domainNorm = null;
            }
            else if (user.IsSAMAccountName())
            {
                user.ParseSAMAccountName(out userNorm, out domainNorm);
            }
            else
            {
                userNorm = user;
                domainNorm = domain;
            }
        }
        public static bool ParseSAMAccountName(this string userAccount, out string samUsername, out string domain)
        {
            samUsername = null;
            domain = null;

            if (string.IsNullOrEmpty(userAccount))
                return false;

            // Uses the same pattern as IsSAMAccountName: group 1 is the domain and group 2 the
            // user.
            var m = Regex.Match(userAccount, @"^([^\.\/*?:|<>\\\""][^\/*?:|<>\\\""]{0,61})\\([\w][\w-.#!\$]*)$");
            if (m.Success)
            {
                domain = m.Groups[1].Value;
                samUsername = m.Groups[2].Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// username/domain\user/user@domain
        /// </summary>
        public static bool ContainsDomain(this string userAccount)
        {
            // Null or empty input fails both checks and gives false, and a bare username also
            // gives false.
            if (userAccount.IsSAMAccountName() || userAccount.IsUserPrincipalName())
                return true;

            return false;
        }

        public static string ToKioskUserAccount(this string macAddress)
        {
            if (string.IsNullOrEmpty(macAddress))
                return null;

            // Dashes become colons, so "aa-bb-cc-dd-ee-ff" gives "CM-aa:bb:cc:dd:ee:ff", which
            // IsValidKioskUsername accepts.
            return string.Format(ClientAuthMacPrefix + macAddress.Replace('-', ':'));
        }

        #endregion
    }
}
