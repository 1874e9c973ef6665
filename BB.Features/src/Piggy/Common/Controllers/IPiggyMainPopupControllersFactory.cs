/*
 * Creates piggy main popup child controllers under a given parent: info pages driven by a pages
 * control and a break button bound to the popup. It also creates a break popup controller from
 * params and a view context. Each is wrapped in OperationResult, and only the break controller
 * yields a Unit result.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.MainPopup;
using Core;

namespace BB.Features.Piggy.Common.Controllers
{
    internal interface IPiggyMainPopupControllersFactory
    {
        Task<OperationResult<ControllerBase>> CreateInfoPagesControllerAsync(
            ControllerBase parent, IPiggyMainPopupPagesControl pagesControl);

        Task<OperationResult<ControllerBase>> CreateBreakButtonControllerAsync(ControllerBase parent, IPiggyMainPopup popup);

        Task<OperationResult<ControllerWithResultBase<Monosyne.Unit>>> CreateBreakControllerAsync(
            ControllerBase parent, PiggyBreakPopupController.PiggyBreakPopupParams parameters, IViewContext viewContext);
    }
}
