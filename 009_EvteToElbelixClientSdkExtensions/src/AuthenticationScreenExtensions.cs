/*
 * Answers one step of an automatic sign-in: AutoLogin looks at the name of the authentication
 * screen it is given, chooses a response and submits it through the screen's server, returning
 * false with an error message when it cannot. Windows password and smart card screens go to
 * private helpers. The password helper first calls GetWindowPassword, which reads each credential
 * from group policies and falls back to the server's parametric preferences for any value the
 * policies leave unset. Each call handles only the screen passed in.
 */
using System;
using System.Collections.Generic;
using System.Security;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Extensions;


namespace EvteTo.Elbelix.Client.SdkExtensions
{
    public static class AuthenticationScreenExtensions
    {
        /// <summary>
        /// Returns true when a response was submitted or none was needed. excludedAuthNames may be
        /// null; a listed name fails its own branch and every other one, so it ends in the
        /// unsupported-screen error below.
        /// </summary>
        public static bool AutoLogin(this IAuthenticationScreen screen, IGroupPolicies groupPolicies, out string error,
            List<string> excludedAuthNames, bool isUnattended = false)
        {
            error = null;

            if (screen.Name == "Disclaimer" && excludedAuthNames?.Contains(screen.Name) != true)
            {
                // A disclaimer needs no input, so the screen is simply advanced; with a null
                // Server nothing is sent, yet true is still returned.
                screen.Server?.ContinueAuthentication();
            }
            else if (screen.Name == "WindowsPassword" && excludedAuthNames?.Contains(screen.Name) != true)
            {
                if (!WindowPasswordAutoLogin(screen, groupPolicies, isUnattended, out error))
                {
                    return false;
                }
            }
            else if (screen.Name == "PeerCertificate" && excludedAuthNames?.Contains(screen.Name) != true)
            {
                // Only an untrusted server certificate gets a response; a Trusted or Intermediate
                // state returns true without submitting anything.
                if (screen.Server.ServerTrustState == CertificateState.Untrusted)
                {
                    // If the server's stored preference already marks its certificate as valid, a
                    // certificate that is now untrusted is reported as an error instead of being
                    // accepted.
                    if (screen.Server?.ServerPreference.IsValidCertificate == true)
                    {
                        error =
                            $"Self-signed certificate detected, but the server '{screen.Server.Uri}' provided trust certificate before.";
                        return false;
                    }

                    screen.Server?.ContinueAuthentication();
                }
            }
            else if ((screen.Name == "SmartCardAuth" ||
                      screen.Name == "SmartCardReAuth") && excludedAuthNames?.Contains(screen.Name) != true)
            {
                if (!SmartcardAutoLogin(screen, out error))
                {
                    return false;
                }
            }
            else if (screen.Name == "AnonymousAuth" && excludedAuthNames?.Contains(screen.Name) != true)
            {
                // Group policy values take precedence over the server preference, for example a
                // null policy account falls back to the account set in the preference.
                var unauthenticatedAccessAccount = groupPolicies.UnauthenticatedAccessAccount ??
                                                   screen.Server.ParametricPreference?
                                                       .UnauthenticatedAccessAccount;
                var enabledAuth = groupPolicies.UnauthenticatedAccessEnabled ??
                                  screen.Server.ParametricPreference?.UnauthenticatedAccess;
                // Both must hold: access enabled is exactly true, with null counted as disabled,
                // and the account name is non-empty.
                if (enabledAuth != true || string.IsNullOrEmpty(unauthenticatedAccessAccount))
                {
                    error = "Anonymous authentication failed for " +
                            "'UnauthenticatedAccess is disabled or UnauthenticatedAccessAccount is not provided'.";
                    return false;
                }

                screen.Server.SubmitAnonymousLogin(unauthenticatedAccessAccount);
            }
            else
            {
                error = $"Unsupported authentication '{screen.Name}'.";
                return false;
            }

            return true;
        }

        private static bool WindowPasswordAutoLogin(IAuthenticationScreen screen,
            IGroupPolicies groupPolicies, bool isUnattended, out string error)
        {
            // A screen that already carries an error is not submitted again; its error text is
            // returned to the caller.
            if (!string.IsNullOrEmpty(screen.Error))
            {
                error = $"Window password authentification failed for '{screen.Error}'";
                return false;
            }

            GetWindowPassword(screen, groupPolicies, out var userName, out var password, out var domain);

            // Unattended logins must pass the kiosk username check; attended ones pass when the
            // name is either a SAM account name or otherwise a valid username.
            if ((isUnattended && !userName.IsValidKioskUsername()) ||
                (!isUnattended && !userName.IsSAMAccountName() && !userName.IsValidUsername()))
            {
                error = $"Window password authentification failed for 'invalid username: ${userName}'.";
                return false;
            }

            // A SAM-style name overrides the policy or preference domain with the domain parsed
            // from it, and a user principal name clears the domain because the name already holds
            // it; the user name itself is submitted unchanged.
            if (userName.ParseSAMAccountName(out var samUserName, out var samDomain))
            {
                domain = samDomain;
            }
            else if (userName.IsUserPrincipalName())
            {
                domain = null;
            }

            // The unattended flag selects the kiosk submission; both calls receive the same user
            // name, password and domain.
            if (isUnattended)
            {
                screen.Server.SubmitKioskWindowsPassword(userName, password, domain);
            }
            else
            {
                screen.Server.SubmitWindowsPassword(userName, password, domain);
            }

            error = null;

            return true;
        }

        /// <summary>
        /// A non-empty screen error fails at once, like the password path.
        /// </summary>
        private static bool SmartcardAutoLogin(IAuthenticationScreen screen, out string error)
        {
            error = null;

            if (!string.IsNullOrEmpty(screen.Error))
            {
                error = $"Smartcard authentification failed for '{screen.Error}'";
                return false;
            }

            // The PIN is copied out of the preference, so the submitted SecureString is separate
            // from the stored one.
            var smartcardPin = screen.Server?.ParametricPreference?.SmartCardPIN?.Copy();
            var userName = screen.Server?.ParametricPreference?.UsernameHint;
            var blocked = screen.GetValue<bool>("@pinBlocked");

            // The PIN is checked before the blocked flag, so a PIN must be configured even when it
            // turns out to be blocked.
            if (!(smartcardPin?.Length > 0))
            {
                error = "Smartcard authentification failed for 'SmartcardPin is not provided'.";
                return false;
            }

            // With a blocked PIN the screen is advanced without submitting the PIN.
            if (blocked)
            {
                screen.Server?.ContinueAuthentication();
            }
            else
            {
                screen.Server?.SubmitSmartCardAuth(smartcardPin, userName);
            }

            return true;
        }

        /// <summary>
        /// Sets all three outputs; the password is null when neither group policy nor the
        /// preference holds one.
        /// </summary>
        private static void GetWindowPassword(IAuthenticationScreen screen,
            IGroupPolicies groupPolicies, out string userName, out SecureString password, out string domain)
        {
            if (groupPolicies.Password != null)
            {
                password = groupPolicies.Password;
            }
            else
            {
                password = screen.Server.ParametricPreference?.Password?.Copy();
            }

            var userreadonly = screen.GetValue<bool>("@userreadonly");
            // Re-authentication counts only when the screen marks the user field read-only.
            var reAuthentication = userreadonly && screen.IsReAuthentication.Value;
            if (userreadonly)
            {
                // A read-only user field means the screen supplies the user name, so policy and
                // preference user names are ignored.
                userName = screen.GetValue<string>("@user");
                if (reAuthentication)
                {
                    // On re-authentication the domain also comes from the screen instead of from
                    // policy or preference.
                    domain = screen.GetValue<string>("@domain");
                }
                else
                {
                    domain = string.IsNullOrEmpty(groupPolicies.DomainName)
                        ? screen.Server.ParametricPreference?.DomainName
                        : groupPolicies.DomainName;
                }
            }
            else
            {
                // An empty policy string counts as unset, so preference values fill in for both
                // null and empty policy entries.
                userName = string.IsNullOrEmpty(groupPolicies.UserName)
                    ? screen.Server.ParametricPreference?.UserName
                    : groupPolicies.UserName;
                domain = string.IsNullOrEmpty(groupPolicies.DomainName)
                    ? screen.Server.ParametricPreference?.DomainName
                    : groupPolicies.DomainName;
            }
        }
    }
}
