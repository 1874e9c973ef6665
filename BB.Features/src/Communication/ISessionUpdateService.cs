/*
 * Session update service that runs from Start until Stop, once through RunOnceAsync, or as fire
 * and forget. It raises Updated with the trigger source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.User;

namespace BB.Features.Communication
{
    public interface ISessionUpdateService
    {
        event Action<CheckUpdatesTriggerSource> Updated;
        /// <summary>
        /// The trigger source defaults to None, and the pre-delay and server-compromised check
        /// flags default to false.
        /// </summary>
        void Start(IViewContext viewContext, CancellationToken cancellationToken, CheckUpdatesTriggerSource triggerSource = CheckUpdatesTriggerSource.None, bool preDelay = false, bool checkServerCompromised = false);
        void Stop();
        void FireAndForget(CheckUpdatesTriggerSource triggerSource = CheckUpdatesTriggerSource.None);
        Task RunOnceAsync(IViewContext viewContext, CancellationToken cancellationToken);
        Task WaitUpdateAsync();
        /// <summary>
        /// Both lock methods hand back an IDisposable, and this one also takes a trigger source.
        /// </summary>
        Task<IDisposable> LockThenTriggerAsync(CheckUpdatesTriggerSource triggerSource);
        Task<IDisposable> LockAsync();
    }
}
