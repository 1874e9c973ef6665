/*
 * Fetches the ProgressPass model asynchronously, with no arguments, wrapped in an operation
 * result.
 */
using System.Threading.Tasks;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using Core;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Services
{
    internal interface IProgressPassService
    {
        Task<IOperationResult<ProgressPass>> GetAsync();
    }
}
