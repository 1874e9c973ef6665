/*
 * Returns an already finished task whose value is OperationResult.Cancelled, cast through object
 * to IOperationResult<ProgressPass>. No data source is read.
 */
using System.Threading.Tasks;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Repository;
using Core;

namespace BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Repositories
{
    internal class ProgressPassRepository : IProgressPassRepository
    {
        public Task<IOperationResult<ProgressPass>> GetAsync()
        {
            return Task.FromResult((IOperationResult<ProgressPass>)(object)OperationResult.Cancelled);
        }
    }
}
