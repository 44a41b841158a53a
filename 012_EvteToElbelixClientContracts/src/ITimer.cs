/*
 * ITimerService.New makes a timer for an interval; timers expose Tick, Start and Stop.
 */
using System;

namespace EvteTo.Elbelix.Client.Contracts
{
    public interface ITimer
    {
        event EventHandler Tick;
 
        void Start();
        void Stop();
    }

    public interface ITimerService
    {
        ITimer New(TimeSpan interval);
    }
}
