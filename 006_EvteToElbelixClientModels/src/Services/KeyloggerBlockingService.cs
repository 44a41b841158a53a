/*
 * Tracks the state of the client's Beltano service and reports it as a KeyloggerBlockingState. The
 * state is derived from the service's supported flag, enabled flag, status and self-protection
 * flag. TurnOn and TurnOff set the enabled flag and move straight to a turning state. While
 * turning, a half-second timer re-reads the service through UpdateState, which passes the derived
 * state to ChangeState. ChangeState starts or stops the timer, turns a turning state that lasts
 * past the timeout into an incorrect state, and raises StateChanged only when the state differs or
 * none has been recorded yet.
 */
using System;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Services;

public class KeyloggerBlockingService : IKeyloggerBlockingService
{
    public KeyloggerBlockingService(IClientService clientService, IDateTimeService dateTimeService, ITimerService timerService)
    {
        this.clientService = clientService;
        this.dateTimeService = dateTimeService;
        this.timerService = timerService;
        this.duringStateChangedEvent = false;

        // The timer is created stopped and fires every UpdateInterval seconds; ChangeState runs it
        // only while the state is TurningOn or TurningOff.
        this.timer = timerService.New(TimeSpan.FromSeconds(UpdateInterval));
        this.timer.Tick += (_, __) => { this.UpdateState(); };
    }

    public KeyloggerBlockingState State
    {
        get
        {
            // Each read polls the client service first, so reading State can itself raise
            // StateChanged and start or stop the timer.
            this.UpdateState();
            return this.currentState;
        }
    }

    public event EventHandler StateChanged;

    public void TurnOn()
    {
        // The state is reported as TurningOn before the service status reflects the change; the
        // timer ticks then confirm the result or let it time out.
        this.clientService.BeltanoServiceEnabled = true;
        this.ChangeState(KeyloggerBlockingState.TurningOn);
    }

    public void TurnOff()
    {
        this.clientService.BeltanoServiceEnabled = false;
        this.ChangeState(KeyloggerBlockingState.TurningOff);
    }

    #region Service


    private void ChangeState(KeyloggerBlockingState state)
    {
        DateTime now = this.dateTimeService.Now;

        // If state is not changed and take longer than TurningTimeout, TurningOn / TurningOff --> IncorrectOnState / IncorrectOffState
        if (this.currentStateMTime != null && state == KeyloggerBlockingState.TurningOn && this.currentState == KeyloggerBlockingState.TurningOn)
        {
            // The clock is not reset by repeated TurningOn updates, because the timestamp changes
            // only when the state changes. For example, entering TurningOn at 10:00:00 and getting
            // TurningOn again at 10:00:06 is past the 5-second limit, so the state becomes
            // IncorrectOnState.
            if (this.currentStateMTime.Value.AddSeconds(TurningTimeout) < now)
            {
                state = KeyloggerBlockingState.IncorrectOnState;
            }
        }
        if (this.currentStateMTime != null && state == KeyloggerBlockingState.TurningOff && this.currentState == KeyloggerBlockingState.TurningOff)
        {
            if (this.currentStateMTime.Value.AddSeconds(TurningTimeout) < now)
            {
                state = KeyloggerBlockingState.IncorrectOffState;
            }
        }

        // Control timer
        if (state == KeyloggerBlockingState.TurningOn || state == KeyloggerBlockingState.TurningOff)
        {
            // Stable and incorrect states stop polling, so after that the state is refreshed only
            // when State is read.
            this.timer.Start();
        }
        else
        {
            this.timer.Stop();
        }

        // Change and notify new state
        if (this.currentStateMTime == null || this.currentState != state)
        {
            this.currentState = state;
            this.currentStateMTime = now;

            // The flag makes UpdateState return at once inside a handler, so a handler that reads
            // State gets the value just set and does not re-enter ChangeState.
            this.duringStateChangedEvent = true;
            this.StateChanged?.Invoke(this, EventArgs.Empty);
            this.duringStateChangedEvent = false;
        }
    }

    private void UpdateState()
    {
        if (this.duringStateChangedEvent)
        {
            return;
        }

        KeyloggerBlockingState state;
        // Unsupported takes precedence; when it applies, the status and flags are not read.
        if (!this.clientService.BeltanoSupported)
        {
            state = KeyloggerBlockingState.Unsupported;
        }
        else
        {
            BeltanoServiceStatus status = this.clientService.BeltanoServiceStatus;
            bool enabled = this.clientService.BeltanoServiceEnabled;
            bool selfProtected = this.clientService.BeltanoMyselfProtected;

            if (enabled)
            {
                switch (status)
                {
                    case BeltanoServiceStatus.StartPending:
                        state = KeyloggerBlockingState.TurningOn;
                        break;
                    case BeltanoServiceStatus.Running:
                        // A running service without self-protection is still on, but it is
                        // reported separately.
                        state = selfProtected ? KeyloggerBlockingState.On : KeyloggerBlockingState.OnButSelfProtectUnsupported;
                        break;
                    default:
                        // An enabled service in any status other than StartPending or Running, for
                        // example Stopped, is reported as IncorrectOnState.
                        state = KeyloggerBlockingState.IncorrectOnState;
                        break;
                }
            }
            else
            {
                switch (status)
                {
                    case BeltanoServiceStatus.Stopped:
                        state = KeyloggerBlockingState.Off;
                        break;
                    case BeltanoServiceStatus.StopPending:
                        state = KeyloggerBlockingState.TurningOff;
                        break;
                    default:
                        // A disabled service in any status other than Stopped or StopPending
                        // is reported as IncorrectOffState.
                        state = KeyloggerBlockingState.IncorrectOffState;
                        break;
                }
            }
        }

        this.ChangeState(state);
    }

    #endregion

    #region Private
    /// <summary>
    /// Timer period, in seconds.
    /// </summary>
    private const double UpdateInterval = 0.5;
    /// <summary>
    /// Seconds a turning state may last before ChangeState turns it into an incorrect state.
    /// </summary>
    private const double TurningTimeout = 5;

    private readonly IClientService clientService;
    private readonly IDateTimeService dateTimeService;
    private readonly ITimerService timerService;
    private readonly ITimer timer;
    private bool duringStateChangedEvent;
    private KeyloggerBlockingState currentState;
    /// <summary>
    /// The time of the last state change; it stays null until ChangeState first runs.
    /// </summary>
    private DateTime? currentStateMTime;
    #endregion
}
