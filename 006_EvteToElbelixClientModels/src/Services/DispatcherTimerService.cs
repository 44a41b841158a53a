/*
 * Wraps WPF DispatcherTimer behind ITimer, so timers are obtained from an ITimerService. Each New
 * call gives an independent timer that starts stopped and ticks on its creating thread's
 * dispatcher.
 */
using System;
using System.Windows.Threading;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.Models.Services
{
    public class DispatcherTimerService : ITimerService
    {
        public ITimer New(TimeSpan interval)
        {
            return new TimerAdapter(interval);
        }
    }

    class TimerAdapter : ITimer
    {
        private readonly DispatcherTimer timer;

        public TimerAdapter(TimeSpan interval)
        {
            timer = new DispatcherTimer();
            timer.Interval = interval;
            // Re-raises each dispatcher tick with the original sender; with no subscribers the
            // tick is dropped.
            timer.Tick += delegate (object? sender, EventArgs e)
            {
                Tick?.Invoke(sender, e);
            };
        }

        public event EventHandler? Tick;

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }
    }
}
