/*
 * Checks how GroupPolicies reads settings through GroupPolicyFactory from a FakeRegistry: which
 * hive and which key win, that some settings are read only from the machine hive, that registry
 * numbers become typed values, that a miss is cached, and how the DisabledFeatures list is read.
 * Most asserts build a fresh GroupPolicies after each Set, so the new value is read; the caching
 * test keeps a single instance.
 */
using Microsoft.Win32;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Preferences;
using EvteTo.Elbelix.Client.Preferences.Factories;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    public class GroupPolicyTests
    {
        /// <summary>
        /// These key paths are placed under software\ for plain keys and software\Policies\ for
        /// policy keys.
        /// </summary>
        private const string Client = @"EvteTo, Inc.\EvteTo VDM\Client";
        private const string Security = @"EvteTo, Inc.\EvteTo VDM\Client\Security";

        /// <summary>
        /// A new instance each call, so nothing cached by an earlier one carries over.
        /// </summary>
        private static GroupPolicies Policies(FakeRegistry registry) => new GroupPolicies(new GroupPolicyFactory(registry));

        [Fact]
        public void PolicyKeyWinsOverPlainKey_CurrentUserOverMachine_OnFakeRegistry()
        {
            var registry = new FakeRegistry();
            // Each Set below adds a source that must beat every earlier one: plain machine, then
            // plain user, then machine policy, then user policy.
            registry.Set(RegistryHive.LocalMachine, @"software\" + Client, "ServerURL", "plain-machine.example");
            Assert.Equal("plain-machine.example", Policies(registry).ServerURL);

            registry.Set(RegistryHive.CurrentUser, @"software\" + Client, "ServerURL", "plain-user.example");
            Assert.Equal("plain-user.example", Policies(registry).ServerURL);

            registry.Set(RegistryHive.LocalMachine, @"software\Policies\" + Client, "ServerURL", "policy-machine.example");
            Assert.Equal("policy-machine.example", Policies(registry).ServerURL);

            registry.Set(RegistryHive.CurrentUser, @"software\Policies\" + Client, "ServerURL", "policy-user.example");
            Assert.Equal("policy-user.example", Policies(registry).ServerURL);
        }

        [Fact]
        public void ScopeLimitsTheHive_AndTypedValuesConvert_OnFakeRegistry()
        {
            var registry = new FakeRegistry();
            // FIPS mode is a machine setting: a user value is not read.
            registry.Set(RegistryHive.CurrentUser, @"software\Policies\" + Security, "EnableFIPSMode", 1);
            // A value in a hive the setting ignores reads as null, the same as no value.
            Assert.Null(Policies(registry).EnableFIPSMode);

            registry.Set(RegistryHive.LocalMachine, @"software\Policies\" + Security, "EnableFIPSMode", 1);
            Assert.True(Policies(registry).EnableFIPSMode);

            // The registry's 0, 1 and 2 map onto the certificate modes.
            registry.Set(RegistryHive.LocalMachine, @"software\Policies\" + Security, "CertCheckMode", 2);
            // The registry value 2 must read as CertificateVerifyMode.Insecure.
            Assert.Equal(CertificateVerifyMode.Insecure, Policies(registry).CertificateVerification);
        }

        [Fact]
        public void MissingValueIsNull_AndTheMissIsCached_OnFakeRegistry()
        {
            var registry = new FakeRegistry();
            var policies = Policies(registry);

            Assert.Null(policies.ServerURL);
            Assert.Null(policies.EnableFIPSMode);
            // With no DisabledFeatures value, no feature is disabled.
            Assert.False(policies.IsFeatureDisabled(Features.TrueSSOUnlock));

            // The value set after the first reads is not seen by the same instance, and the Reads
            // count is unchanged, so the earlier miss was cached and the registry was not asked
            // again.
            var reads = registry.Reads;
            registry.Set(RegistryHive.CurrentUser, @"software\Policies\" + Client, "ServerURL", "late.example");
            Assert.Null(policies.ServerURL);
            Assert.Equal(reads, registry.Reads);
        }

        [Fact]
        public void DisabledFeaturesListNamesFeatures_OnFakeRegistry()
        {
            var registry = new FakeRegistry();
            // The list holds feature names split by semicolons.
            registry.Set(RegistryHive.LocalMachine, @"software\Policies\" + Client, "DisabledFeatures", "TrueSSOUnlock;DisableBufferWithoutAudio");
            var policies = Policies(registry);

            Assert.True(policies.IsFeatureDisabled(Features.TrueSSOUnlock));
            // A feature the list doesn't name stays enabled.
            Assert.False(policies.IsFeatureDisabled(Features.CodeDownload));
            // With this list CanDisableAVBuffering must read false.
            Assert.False(policies.CanDisableAVBuffering);
        }
    }
}
