using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class CliExtensions
    {
        /// <summary>
        /// Accepts one or two leading dashes or a slash, ignoring case, and rewrites the prefix to
        /// a single dash. The first formal option that matches wins, so the list order matters.
        /// </summary>
        public static string CanonicalizeOption(this string option, IList<string> formalOptions)
        {
            foreach (var formalOption in formalOptions)
            {
                // The formal option is inserted without escaping, so any regex characters in it
                // act as pattern syntax. The name must end the token or be followed by ':' or '=',
                // so a longer option that starts with it is left to its own name.
                var regex = new Regex("^(-{1,2}|/)" + formalOption + "(?=$|[:=])", RegexOptions.IgnoreCase);
                if (regex.IsMatch(option))
                {
                    return regex.Replace(option, "-" + formalOption);
                }
            }
            return option;
        }
    }
}
