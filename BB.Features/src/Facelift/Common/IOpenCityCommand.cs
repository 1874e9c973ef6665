/*
 * Opens a city by id for a controller in a view context, returning an IOperationResult and taking
 * a cancellation token.
 */
namespace BB.Features.Facelift.Common
{
    using Core;
    using BB.Controllers;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IOpenCityCommand
    {
        Task<IOperationResult> ExecuteAsync(ControllerBase controller, int cityId, IViewContext viewContext, CancellationToken token);
    }
}
