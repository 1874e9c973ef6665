/*
 * Runs the chef get-data command and keeps the running task so callers can await an update that is
 * already in flight. UpdateChefDataAsync raises a progress flag around its await, and
 * WaitForActiveUpdateCompletedAsync returns the stored task while the flag is set, or a completed
 * task otherwise.
 */
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class ChefDataUpdateService : IChefDataUpdateService
    {
        private readonly IRequestChefGetDataCommand _chefGetDataCommand;

        /// <summary>
        /// Holds the most recent command task; each new call replaces it.
        /// </summary>
        private Task<ChefRequestDataResult> _chefDataUpdateTask;
        private bool _isChefDataUpdateInProgress;

        public ChefDataUpdateService(
            IRequestChefGetDataCommand chefGetDataCommand)
        {
            _chefGetDataCommand = chefGetDataCommand;
        }

        public async Task<ChefRequestDataResult> UpdateChefDataAsync(IViewContext viewContext, CancellationToken token)
        {
            _isChefDataUpdateInProgress = true;
            _chefDataUpdateTask = _chefGetDataCommand.ExecuteAsync(viewContext, token);

            ChefRequestDataResult result = await _chefDataUpdateTask;

            _isChefDataUpdateInProgress = false;

            return result;
        }

        public Task WaitForActiveUpdateCompletedAsync()
        {
            // Outside an update this completes at once; during one, it completes when the
            // command's task does.
            if (!_isChefDataUpdateInProgress)
            {
                return Task.CompletedTask;
            }

            return _chefDataUpdateTask;
        }
    }
}
