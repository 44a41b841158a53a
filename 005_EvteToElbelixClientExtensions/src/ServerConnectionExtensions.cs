using System;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Extensions;

public static class ServerConnectionExtensions
{
    /// <summary>
    /// Compares only host and port, ignoring case.
    /// </summary>
    private static bool IsSameAuthority(Uri uri1, Uri uri2)
    {
        return Uri.Compare(uri1, uri2, UriComponents.Host | UriComponents.Port, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) == 0;
    }

    /// <summary>
    /// Both blank counts as a match, and so does the same name ignoring case. Only the candidate
    /// having a user counts as a mismatch.
    /// </summary>
    private static bool CheckUserForCLI(string me, string candidate)
    {
        if (string.IsNullOrWhiteSpace(me) && string.IsNullOrWhiteSpace(candidate))
        {
            return true;
        }

        // If user name was passed in, the candidate should just have the same user name
        if (!string.IsNullOrWhiteSpace(me))
        {
            if (string.IsNullOrWhiteSpace(candidate) || me.CompareNoCase(candidate) != 0)
            {
                return false;
            }
        }
        // user was not passed in from the command-line, the candidate should not have user name
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A blank requested domain accepts any candidate domain.
    /// </summary>
    private static bool CheckDomainForCLI(string me, string candidate)
    {
        // If domain was passed in, the candidate should have the same domain
        if (!string.IsNullOrWhiteSpace(me))
        {
            if (me.CompareNoCase(candidate) != 0)
            {
                return false;
            }
        }
        // Domain was not passed in, so any candidate domain is accepted
        else
        {
            return true;
        }

        return true;
    }

    private static bool CheckCLIReusable(IServerConnection candidateConn, IServerConnection myConn)
    {
        // Host and port must be the same
        if (!myConn.ServerAddress.IsSameHostAndPort(candidateConn.ServerAddress))
        {
            return false;
        }

        // Names are normalised first, so a domain carried in the user name is compared as a
        // domain.
        myConn.UserName.NormalizeUser(myConn.DomainName, out var myUserName, out var myDomain);
        candidateConn.UserName.NormalizeUser(candidateConn.DomainName, out var theirUserName, out var theirDomain);

        if (!CheckUserForCLI(myUserName, theirUserName))
        {
            return false;
        }

        if (!CheckUserForCLI(myConn.UnauthenticatedAccessAccount, candidateConn.UnauthenticatedAccessAccount))
        {
            return false;
        }

        if (!CheckDomainForCLI(myDomain, theirDomain))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A matching primary server also counts, so a connection made through any host of a multi-host
    /// setup can be reused. A blank mid skips the mid check.
    /// </summary>
    private static bool CheckURIReusable(IServerConnection candidateConn, IServerConnection myConn)
    {
        // Host and port must be the same or in the multiple hosts case at least the primary server
        if (!myConn.ServerAddress.IsSameHostAndPort(candidateConn.ServerAddress) &&
            !myConn.ServerAddress.IsSameHostAndPort(candidateConn.PrimaryServer))
        {
            return false;
        }
       
        if (string.IsNullOrWhiteSpace(myConn.Mid))
        {
            return true;
        }

        // Must have same mid
        return myConn.Mid.CompareNoCase(candidateConn.Mid) == 0;
    }

    /// <summary>
    /// Unattended connections are never reused on either side. URI launches use the host and mid
    /// rules; command-line launches use the user and domain rules.
    /// </summary>
    public static bool IsReusableBy(this IServerConnection candidateConn, IServerConnection myConn)
    {
        if (candidateConn.Unattended)
        {
            return false;
        }

        if (myConn.Unattended)
        {
            return false;
        }

        if (myConn.IsFromURI)
        {
            return CheckURIReusable(candidateConn, myConn);
        }

        return CheckCLIReusable(candidateConn, myConn);
    }

    /// <summary>
    /// No preference means any user matches. A Elbelix id, when given, is the only thing compared
    /// and is case-sensitive. Otherwise each preference field that is set must match, ignoring
    /// case. A null connection throws once a check is reached.
    /// </summary>
    public static bool IsSameUser(this IServerConnection? @this, IParametricPreference? parametricPreference)
    {
        if (parametricPreference == null)
        {
            return true;
        }
            
        if (!string.IsNullOrEmpty(parametricPreference.ElbelixId))
        {
            return @this!.ElbelixId.Compare(parametricPreference.ElbelixId) == 0;
        }
        parametricPreference.UserName.NormalizeUser(parametricPreference.DomainName, out var userName, out var domainName);

        @this!.UserName.NormalizeUser(@this.DomainName, out var userNameInc, out var domainNameInc);

        if (!String.IsNullOrEmpty(userName) && userNameInc.CompareNoCase(userName) != 0)
        {
            return false;
        }

        if (!String.IsNullOrEmpty(domainName) && domainNameInc.CompareNoCase(domainName) != 0)
        {
            return false;
        }

        if (!String.IsNullOrEmpty(parametricPreference.TokenUserName) &&
            @this.RsaUserName.CompareNoCase(parametricPreference.TokenUserName) != 0)
        {
            return false;
        }

        if (!String.IsNullOrEmpty(parametricPreference.UnauthenticatedAccessAccount) &&
            @this.UnauthenticatedAccessAccount.CompareNoCase(parametricPreference.UnauthenticatedAccessAccount) != 0)
        {
            return false;
        }
        return true;
    }
}
