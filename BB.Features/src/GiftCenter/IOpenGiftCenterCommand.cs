/*
 * Opens the gift center under a parent controller and reports how it ended as a GiftCenterResult.
 * The view context is optional.
 */
using System.Threading.Tasks;
using Core;
using BB.Controllers;

namespace BB.Features.GiftCenter {
    public interface IOpenGiftCenterCommand {
        Task<OperationResult<GiftCenterResult>> ExecuteAsync(ControllerBase parent, GiftCenterOpeningParameters openingParameters, IViewContext viewContext = null);
    }
}
