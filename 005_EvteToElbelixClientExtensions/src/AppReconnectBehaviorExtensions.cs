/*
 * Converts text into an ApplicationReconnectBehavior value and picks the effective behavior from
 * three sources. Group policy wins over the parametric preference, which wins over the stored
 * preference. A policy value also counts as a lock on the setting.
 */
using System;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;

namespace EvteTo.Elbelix.Client.Extensions
{
    public static class AppReconnectBehaviorExtensions
    {
        public static ApplicationReconnectBehavior? ParseApplicationReconnectBehavior(this string @this)
        {
            if (string.IsNullOrWhiteSpace(@this))
            {
                return null;
            }

            // Enum.TryParse also accepts numeric text such as "99" that names no member, and
            // IsDefined rejects it, so "99" gives null while a member name in any letter case
            // parses.
            return Enum.TryParse<ApplicationReconnectBehavior>(@this, true, out var result) && Enum.IsDefined(typeof(ApplicationReconnectBehavior), result) ? result : null;

        }

        public static ApplicationReconnectBehavior CalculateAppReconnectBehavior(this IPreference preference, IGroupPolicies? groupPolicies, IParametricPreference? parametricPreference)
        {
            // Each source counts only when it has a value, so the stored preference is reached
            // only when both the policy and the parametric value are null.
            var applicationReconnectBehavior = groupPolicies?.AppReconnectBehavior;
            if (!applicationReconnectBehavior.HasValue)
            {
                applicationReconnectBehavior = parametricPreference?.AppReconnectBehavior;
                if (!applicationReconnectBehavior.HasValue)
                {
                    return preference.AppReconnectBehavior;
                }
            }

            return applicationReconnectBehavior.Value;
        }

        public static bool IsAppReconnectBehaviorLocked(this IGroupPolicies groupPolicies)
        {
            // Because of the null-conditional, null policies give false, meaning not locked.
            return groupPolicies?.AppReconnectBehavior != null;
        }
    }
}
