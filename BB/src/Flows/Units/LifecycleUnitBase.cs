/*
 * Template base for lifecycle units: each public phase logs, awaits the subclass hook, fires the
 * matching event, and logs again. The event is awaited only after the hook completes. A hook that
 * throws therefore skips the event and the closing log line, and listeners see a phase only once
 * its work is done.
 */
using System.Threading.Tasks;
using BB.Logging;
using Core.Utils;
using AsyncEvent = Facebook.Common.AsyncEvent;
using XLog;

namespace BB.Flows.Units
{
    public abstract class LifecycleUnitBase : ILifecycleUnit
    {
        /// <summary>
        /// One static logger with fixed messages is shared by every subclass, so log lines do not
        /// say which unit they came from.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("LifecycleUnitBase", LogCategory.Bingo);
        
        protected abstract Task OnStartAsync(System.Threading.CancellationToken token);
        protected abstract Task OnPlayAsync(System.Threading.CancellationToken token);
        protected abstract Task OnFinishAsync(System.Threading.CancellationToken token);
        
        public AsyncEvent Started { get; } = new AsyncEvent();
        public AsyncEvent Played { get; } = new AsyncEvent();
        public AsyncEvent Finished { get; } = new AsyncEvent();

        public async Task PlayAsync(System.Threading.CancellationToken token)
        {
            Log.Info("Playing.");
            await OnPlayAsync(token);
            await Played.Fire();
            Log.Info("Played.");
        }
        
        public async Task StartAsync(System.Threading.CancellationToken token)
        {
            Log.Info("Starting.");
            await OnStartAsync(token);
            await Started.Fire();
            Log.Info("Started.");
        }

        public async Task FinishAsync(System.Threading.CancellationToken token)
        {
            Log.Info("Finishing.");
            await OnFinishAsync(token);
            await Finished.Fire();
            Log.Info("Finished.");
        }
    }
}
