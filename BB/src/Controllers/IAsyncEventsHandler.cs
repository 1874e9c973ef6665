using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Controllers
{
    /// <summary>
    /// Runs the handlers of async events and completes each event when its handler ends.
    /// </summary>
    public interface IAsyncEventsHandler : IDisposable
    {
        void HandleEvent<T>(T e, Func<T, Task> funcOfTask, CancellationToken token) where T : IAsyncEvent;

        Task HandleEventAsync<T>(T e, Func<T, Task> funcOfTask, CancellationToken token) where T : IAsyncEvent;
    }
}
