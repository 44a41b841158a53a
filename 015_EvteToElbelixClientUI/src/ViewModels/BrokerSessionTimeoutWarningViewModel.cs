/*
 * Counts down the seconds left before a session times out and exposes the remaining time as
 * localized text. A one-second timer created by the timer service drives the count, and the
 * dialog's close command stops it.
 */
using System;
using System.Windows.Input;
using Microsoft.Extensions.Localization;
using Prism.Commands;
using Prism.Mvvm;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Extensions;
using ITimer = EvteTo.Elbelix.Client.Contracts.ITimer;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
    public class BrokerSessionTimeoutWarningViewModel : BindableBase
    {
        private IStringLocalizer localizer;

        private int warningTime;
        private string warningMessage;
        private TimeSpan remainingTime;

        private ITimer warningTimer;
        private ITimerService timerService;
        private ICommand dialogClosedCommand;

        public string WarningMessage => warningMessage;
        public string TimeoutRemainingTime => localizer["TimeRemaining.Format", remainingTime.ToLocalizedString(localizer)];

        public BrokerSessionTimeoutWarningViewModel(IStringLocalizer localizer, ITimerService timerService, int warningTime, string warningMessage)
        {
            this.localizer = localizer;
            this.timerService = timerService;
            this.warningTime = warningTime;
            this.warningMessage = warningMessage;

            // A warning time of 0 or 1 second creates no timer, so the remaining time stays zero
            // and no countdown runs.
            if (warningTime > 1)
            {
                remainingTime = TimeSpan.FromSeconds(warningTime);
                
                RaisePropertyChanged(nameof(TimeoutRemainingTime));

                TimeSpan warningTimerInterval = TimeSpan.FromSeconds(1);
                warningTimer = timerService.New(warningTimerInterval);
                warningTimer.Tick += (_, __) =>
                {
                    // For example, a warningTime of 30 gives 30 ticks. The 30th tick brings the
                    // remaining time to zero and stops the timer.
                    remainingTime -= warningTimerInterval;
                    RaisePropertyChanged(nameof(TimeoutRemainingTime));

                    if (remainingTime.TotalSeconds <= 0)
                    {
                        warningTimer.Stop();
                    }
                };
                warningTimer.Start();
            }
        }

        public ICommand DialogClosedCommand => dialogClosedCommand ?? (dialogClosedCommand = new DelegateCommand(() =>
        {
            // The null check covers the case where the warning time was too short for a timer to
            // be created.
            warningTimer?.Stop();
        }));
    }
}
