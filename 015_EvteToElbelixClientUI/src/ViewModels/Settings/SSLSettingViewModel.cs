/*
 * Backs the SSL settings page: the certificate-verification mode and the protocol
 * certificate-check mode, plus a keylogger-blocking switch. Each mode is read from group policy
 * when policy sets it, and otherwise from the stored preference. It is written to both the
 * preference and the client service only when policy leaves it open. Every keylogger property is
 * derived from one cached state field. That field is seeded at construction and on each navigation
 * to the page, and StateChanged refreshes it until navigating away unsubscribes.
 */
using System;
using Microsoft.Extensions.Localization;
using Prism.Mvvm;
using Prism.Regions;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Contracts.Preferences;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Extensions;

namespace EvteTo.Elbelix.Client.UI.ViewModels.Settings
{
    /// <summary>
    /// SSL related setting view model.
    /// </summary>
    public class SSLSettingViewModel : BindableBase, INavigationAware
    {
        private readonly IStringLocalizer localizer;
        private readonly IPreference preference;
        private readonly IGroupPolicies groupPolicies;
        private readonly IClientService clientService;
        private readonly IKeyloggerBlockingService keyloggerBlockingService;
        /// <summary>
        /// Last state read from the keylogger service; the bound properties derive from this copy
        /// rather than querying the service on each read.
        /// </summary>
        private KeyloggerBlockingState keyloggerBlockingState;

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Any time navigated to.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // No matter how we quit SSL setting page, unhook now.
            keyloggerBlockingService.StateChanged -= OnKeyloggerBlockingStateChanged;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Update the state first before hook up the subscription.
            OnKeyloggerBlockingStateChanged(this, EventArgs.Empty);
            keyloggerBlockingService.StateChanged += OnKeyloggerBlockingStateChanged;
        }

        /// <summary>
        /// Example: with FIPS off, policy null and preference Valid, this reads Valid. If policy
        /// sets any mode, that mode wins whatever the preference holds.
        /// </summary>
        public CertificateVerifyMode CertificateVerification
        {
            // Under FIPS mode the mode reads as Insecure; otherwise policy wins over the stored
            // preference.
            get => !IsCertCheckModeVisible ? CertificateVerifyMode.Insecure : groupPolicies.CertificateVerification ?? preference.CertificateVerification;
            set
            {
                // Writes are dropped while policy fixes the mode, and then neither the preference
                // nor the client service changes.
                if (CertCheckModeChangeAllowed)
                {
                    // Write to registry.
                    preference.CertificateVerification = value;

                    // Update cert mode.
                    clientService.CertificateMode = value;

                    // ProtocolCertModeChangeAllowed depends on this value because it locks when
                    // verification is Valid, so bindings must re-read it after every accepted
                    // change.
                    RaisePropertyChanged(nameof(ProtocolCertModeChangeAllowed));
                }
            }
        }

        /// <summary>
        /// Hiding the choice under FIPS is also what makes the getter above report Insecure.
        /// </summary>
        public bool IsCertCheckModeVisible => !IsFIPSMode;

        /// <summary>
        /// A null policy value counts as FIPS off.
        /// </summary>
        public bool IsFIPSMode => groupPolicies.EnableFIPSMode == true;

        /// <summary>
        /// Locked when verification is Valid or when policy sets either the protocol mode or
        /// the SSL proxy option.
        /// </summary>
        public bool ProtocolCertModeChangeAllowed => CertificateVerification != CertificateVerifyMode.Valid && !groupPolicies.ProtocolCertCheckMode.HasValue && !groupPolicies.AllowSSLProxy.HasValue;

        public ProtocolConnectionCertCheckMode ProtocolCertCheckMode
        {
            get => RemoteProtocolExtensions.GetProtocolCertMode(preference, groupPolicies);
            set
            {
                // Same guard as above: the value is stored and pushed to the client service only
                // while the protocol mode is unlocked.
                if (ProtocolCertModeChangeAllowed)
                {
                    preference.ProtocolCertCheckMode = value;
                    clientService.ProtocolCertificateMode = value;
                }
            }
        }

        public string[] CertificateCheckDescriptions => localizer.GetDisplayNames<CertificateVerifyMode>();

        public string[] ProtocolCertCheckModeDescriptions => localizer.GetDisplayNames<ProtocolConnectionCertCheckMode>();

        /// <summary>
        /// Any policy value, Insecure included, locks the choice; only a missing policy value
        /// leaves it editable.
        /// </summary>
        public bool CertCheckModeChangeAllowed => groupPolicies.CertificateVerification == null;

        public bool IsKeyloggerBlockingVisible
        {
            get => keyloggerBlockingState != KeyloggerBlockingState.Unsupported;
        }

        /// <summary>
        /// TurningOn and Error read as on, so the switch stays on while turning on and after a
        /// failure.
        /// </summary>
        public bool IsKeyloggerBlockingSwitchOn
        {
            get => keyloggerBlockingState == KeyloggerBlockingState.On
                   || keyloggerBlockingState == KeyloggerBlockingState.TurningOn
                   || keyloggerBlockingState == KeyloggerBlockingState.Error;

            // The setter only asks the service to change. The displayed state follows later
            // through StateChanged, not from the value assigned here.
            set
            {
                if (value)
                {
                    keyloggerBlockingService.TurnOn();
                }
                else
                {
                    keyloggerBlockingService.TurnOff();
                }
            }
        }

        /// <summary>
        /// The switch is off-limits in TurningOn, TurningOff and every state not listed, so no
        /// request can be issued mid-transition.
        /// </summary>
        public bool IsKeyloggerBlockingSwitchEnabled
        {
            get => keyloggerBlockingState == KeyloggerBlockingState.On
                   || keyloggerBlockingState == KeyloggerBlockingState.Off
                   || keyloggerBlockingState == KeyloggerBlockingState.Error;
        }

        public bool IsKeyloggerBlockingProgressBarVisible
        {
            get => keyloggerBlockingState == KeyloggerBlockingState.TurningOn
                   || keyloggerBlockingState == KeyloggerBlockingState.TurningOff;
        }

        public bool IsKeyloggerBlockingRestartRequired
        {
            get => keyloggerBlockingState == KeyloggerBlockingState.Error
                   || keyloggerBlockingState == KeyloggerBlockingState.OnButSelfProtectUnsupported;
        }

        public bool IsKeyloggerBlockingError
        {
            get => keyloggerBlockingState == KeyloggerBlockingState.IncorrectOnState;
        }

        /// <summary>
        /// Used as the StateChanged handler and also called directly on navigation. It re-reads the
        /// service state, then notifies each property that derives from it.
        /// </summary>
        private void OnKeyloggerBlockingStateChanged(object sender, EventArgs e)
        {
            keyloggerBlockingState = keyloggerBlockingService.State;

            RaisePropertyChanged(nameof(IsKeyloggerBlockingSwitchOn));
            RaisePropertyChanged(nameof(IsKeyloggerBlockingSwitchEnabled));
            RaisePropertyChanged(nameof(IsKeyloggerBlockingProgressBarVisible));
            RaisePropertyChanged(nameof(IsKeyloggerBlockingRestartRequired));
            RaisePropertyChanged(nameof(IsKeyloggerBlockingError));
        }

        public SSLSettingViewModel(
            IPreference preference,
            IStringLocalizer localizer,
            IGroupPolicies groupPolicies,
            IClientService clientService,
            IKeyloggerBlockingService keyloggerBlockingService)
        {
            this.preference = preference;
            this.localizer = localizer;
            this.groupPolicies = groupPolicies;
            this.clientService = clientService;
            this.keyloggerBlockingService = keyloggerBlockingService;

            // With FIPS enabled in the client, the stored verification mode is forced to Insecure at
            // construction.
            if (clientService.EnableFIPSMode)
            {
                // Only the preference is rewritten here; clientService.CertificateMode is not
                // touched by the constructor.
                this.preference.CertificateVerification = CertificateVerifyMode.Insecure;
            }

            // Seeding the cache lets the keylogger properties return a real state before the first
            // navigation.
            this.keyloggerBlockingState = keyloggerBlockingService.State;
        }
    }
}
