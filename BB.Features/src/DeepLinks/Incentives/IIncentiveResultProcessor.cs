/*
 * Declares an async step that handles an array of delivered incentives within a controller.
 */
using System.Threading.Tasks;

using BB.Controllers;
using BB.Features.DeepLinks.Incentives.Models;

namespace BB.Features.DeepLinks.Incentives
{
    public interface IIncentiveResultProcessor
    {
        Task HandleIncentivesResultAsync(ControllerBase controller, DeliveredIncentiveModel[] incentives);
    }
}
