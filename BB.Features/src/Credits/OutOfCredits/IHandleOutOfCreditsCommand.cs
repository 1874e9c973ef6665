/*
 * Handles an out-of-credits case for a controller, given its parameters and a store opening
 * context.
 */
using BB.Controllers;
using BB.Features.Store.Impression;
using System.Threading.Tasks;

namespace BB.Features.Credits.OutOfCredits
{
    public interface IHandleOutOfCreditsCommand
    {
        Task ExecuteAsync(ControllerBase controller, OutOfCreditsParams parameters, StoreOpeningContext openingContext);
    }
}
