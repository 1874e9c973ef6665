/*
 * Tries to create a resource from several paths in priority order. It returns the first result
 * whose IsCompleted is true, otherwise the result of the last path tried.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.Common.Commands
{
    internal class CreatePriorityOptionalResourceCommand : ICreatePriorityOptionalResourceCommand
    {
        private readonly ICreateResourceCommand _createResourceCommand;

        /// <summary>
        /// The optional-resource command is stored and called through the ICreateResourceCommand
        /// interface.
        /// </summary>
        public CreatePriorityOptionalResourceCommand(ICreateOptionalResourceCommand createResourceCommand)
        {
            _createResourceCommand = createResourceCommand;
        }

        public async Task<OperationResult<TResource>> ExecuteAsync<TResource>(
            IEnumerable<string> pathsByPriority, DownloadSettings settings, CancellationToken token) where TResource : IContentView
        {
            // If pathsByPriority is empty, this default OperationResult is returned unchanged.
            var result = new OperationResult<TResource>();
            
            foreach (var path in pathsByPriority)
            {
                // Paths are tried one at a time, and each one is awaited before the next, so later
                // paths are only requested after earlier ones fail.
                result = await _createResourceCommand.ExecuteAsync<TResource>(path, settings, token);

                if (result.IsCompleted)
                {
                    return result;
                }
            }

            return result;
        }
    }
}
