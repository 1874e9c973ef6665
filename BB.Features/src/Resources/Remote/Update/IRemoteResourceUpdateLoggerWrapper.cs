/*
 * Runs a resource update action under a cancellation token.
 */
using System;
using System.Threading;

namespace BB.Features.Resources.Remote.Update
{
    internal interface IRemoteResourceUpdateLoggerWrapper
    {
        void UpdateResources(Action updateAction, CancellationToken cancellationToken);
    }
}
