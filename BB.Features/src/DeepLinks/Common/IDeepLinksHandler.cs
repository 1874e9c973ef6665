/*
 * Declares a link handler that raises a string event when a link is received, reports whether its
 * queue is empty, and processes the queued links asynchronously for a controller.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.DeepLinks.Common
{
    public interface IDeepLinksHandler
    {
        event Action<string> DeepLinkReceived;

        bool IsQueueEmpty { get; }

        Task ProcessLinksAsync(ControllerBase controller);
    }
}
