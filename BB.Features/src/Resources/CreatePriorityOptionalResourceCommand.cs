/*
 * Tries a sequence of resource paths one at a time through the optional create command and returns
 * the first result whose IsCompleted is true. The inner command turns a ContentException into an
 * empty result, so a failing path simply moves the loop on to the next path.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Features.Resources
{
    public class CreatePriorityOptionalResourceCommand : ICreatePriorityOptionalResourceCommand
    {
        private readonly ICreateOptionalResourceCommand _createResourceCommand;

        public CreatePriorityOptionalResourceCommand(ICreateOptionalResourceCommand createResourceCommand)
        {
            _createResourceCommand = createResourceCommand;
        }

        public async Task<OperationResult<TResource>> ExecuteAsync<TResource> (IEnumerable<string> pathsByPriority, DownloadSettings settings, CancellationToken token) where TResource : IContentView
        {
            var resourceResult = new OperationResult<TResource>();
            foreach (var path in pathsByPriority)
            {
                // On cancellation the loop stops and returns the result of the last path tried. If
                // no path was tried, it returns the empty result created before the loop.
                if (token.IsCancellationRequested)
                {
                    break;
                }

                resourceResult = await _createResourceCommand.ExecuteAsync<TResource>(path, settings, token);
                if (resourceResult.IsCompleted)
                {
                    return resourceResult;
                }
            }

            return resourceResult;
        }
    }
}
