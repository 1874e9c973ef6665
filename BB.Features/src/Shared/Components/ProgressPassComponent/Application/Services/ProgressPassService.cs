/*
 * Returns the progress pass aggregate, checking the aggregate cache first and asking the
 * repository only on a cache miss. A repository result is stored in the cache only when it reports
 * IsCompleted. Other results are returned to the caller without being cached, so the next call
 * goes to the repository again.
 */
using System.Threading.Tasks;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Repository;
using BB.Features.Shared.Common;
using Core;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Services
{
    internal class ProgressPassService : IProgressPassService
    {
        private readonly IProgressPassRepository _progressPassRepository;
        private readonly IAggregateCache _aggregateCache;

        public ProgressPassService(IProgressPassRepository progressPassRepository, IAggregateCache aggregateCache)
        {
            _progressPassRepository = progressPassRepository;
            _aggregateCache = aggregateCache;
        }

        public async Task<IOperationResult<ProgressPass>> GetAsync()
        {
            var progressPass = _aggregateCache.Get<ProgressPass>();

            if (progressPass != null)
            {
                return new OperationResult<ProgressPass>(progressPass);
            }

            var result = await _progressPassRepository.GetAsync();
            if (result.IsCompleted)
            {
                // Once this instance is cached, later calls return it directly without reaching
                // the repository.
                _aggregateCache.Set(result.Result);
            }

            return result;
        }
    }
}
