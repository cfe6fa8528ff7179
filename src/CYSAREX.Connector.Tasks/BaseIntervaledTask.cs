/*
 * Runs an action repeatedly on a fixed Rx timer and keeps the subscription so Stop can end the
 * ticks.
 */
using System;
using System.Reactive.Linq;

namespace CYSAREX.Connector.Tasks
{
    public class BaseIntervaledTask<TTask> : BaseTask<TTask>
    {
        protected IDisposable TaskDisposable;

        public void Stop()
        {
            // Does nothing if StartIntervals was never called.
            TaskDisposable?.Dispose();
        }

        protected void StartIntervals(int milliseconds, Action action)
        {
            // The first tick comes after one full period, and ticks run on the default scheduler's
            // pool threads.
            TaskDisposable = Observable.Interval(TimeSpan.FromMilliseconds(milliseconds)).Subscribe(l =>
            {
                action?.Invoke();
            });
        }
    }
}
