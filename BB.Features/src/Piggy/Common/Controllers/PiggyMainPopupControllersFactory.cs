/*
 * Creates the child controllers of the piggy main popup through one create-controller command and
 * narrows each typed result to a base-typed OperationResult. Every creation is bound to the
 * parent's stop token, so stopping the parent cancels pending creations. The info-pages and
 * break-button controllers also use the parent's view context. A completed command yields a result
 * carrying the controller; anything else yields a result built with no controller.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Piggy.Common.Views.MainPopup;
using Core;
using Monosyne;

namespace BB.Features.Piggy.Common.Controllers
{
    
    internal class PiggyMainPopupControllersFactory : IPiggyMainPopupControllersFactory
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public PiggyMainPopupControllersFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<OperationResult<ControllerBase>> CreateInfoPagesControllerAsync(ControllerBase parent, IPiggyMainPopupPagesControl pagesControl)
        {
            // The pages controller is placed inside the popup's own pages container and shares the
            // parent's view context and stop token.
            var result = await _createControllerCommand
                .CreateControllerAsync<PiggyInfoPagesController, IPiggyMainPopupPagesControl>(
                    pagesControl, 
                    viewContext: parent.ViewContext, 
                    canvas: pagesControl.PagesContainer,
                    cancellationToken: parent.StopToken);

            // Only a completed command passes its controller on. Cancelled or failed creation
            // becomes a parameterless OperationResult, so callers must check its status before
            // reading Result.
            return result.IsCompleted
                ? new OperationResult<ControllerBase>(result.Result)
                : new OperationResult<ControllerBase>();
        }

        public async Task<OperationResult<ControllerBase>> CreateBreakButtonControllerAsync(ControllerBase parent, IPiggyMainPopup popup)
        {
            // The popup itself is the break-button controller's parameter. Unlike the info-pages
            // controller, no canvas argument is passed, so the command's default placement
            // applies.
            var result = await _createControllerCommand
                .CreateControllerAsync<PiggyBreakButtonController, IPiggyMainPopup>(
                    popup, 
                    viewContext: parent.ViewContext, 
                    cancellationToken: parent.StopToken);

            return result.IsCompleted
                ? new OperationResult<ControllerBase>(result.Result)
                : new OperationResult<ControllerBase>();
        }

        /// <summary>
        /// Unlike the other two, this uses a caller-supplied view context, so the break flow gets
        /// its own overlay stack. The stop token still comes from the parent.
        /// </summary>
        public async Task<OperationResult<ControllerWithResultBase<Unit>>> CreateBreakControllerAsync(
            ControllerBase parent, 
            PiggyBreakPopupController.PiggyBreakPopupParams parameters, 
            IViewContext viewContext)
        {
            var operation = await _createControllerCommand.CreateControllerAsync<PiggyBreakPopupController, PiggyBreakPopupController.PiggyBreakPopupParams>(
                parameters, 
                viewContext: viewContext,
                cancellationToken: parent.StopToken);

            // The PiggyBreakPopupController is returned as a result-producing controller, so the
            // caller can add it and await its Unit result.
            return operation.IsCompleted
                ? new OperationResult<ControllerWithResultBase<Unit>>(operation.Result)
                : new OperationResult<ControllerWithResultBase<Unit>>();
        }
    }
}
