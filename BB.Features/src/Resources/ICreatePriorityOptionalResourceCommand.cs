/*
 * Creates a content view of a given type from candidate paths passed in priority order, under the
 * given download settings, and wraps the outcome in an OperationResult.
 */
using BB.Assets;
using BB.Features.Resources.Remote.Models;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources
{
    public interface ICreatePriorityOptionalResourceCommand
    {
        Task<OperationResult<TResource>> ExecuteAsync<TResource>(IEnumerable<string> pathsByPriority, DownloadSettings settings, CancellationToken token)
            where TResource : IContentView;
    }
}
