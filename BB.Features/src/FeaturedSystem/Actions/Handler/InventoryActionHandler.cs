/*
 * Produces an Interrupt link result that opens the user inventory on the CityPostcards tab.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Controllers;
using System;
using BB.Features.Inventory;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class InventoryActionHandler : IInventoryActionHandler
    {
        private readonly Func<IOpenUserInventoryCommand> _openUserInventoryCommand;

        public InventoryActionHandler(Func<IOpenUserInventoryCommand> openUserInventoryCommand)
        {
            _openUserInventoryCommand = openUserInventoryCommand;
        }

        public LinkActionHandlingResult NavigateToPostcards(ControllerBase controller, IViewContext viewContext = null)
        {
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () =>
                _openUserInventoryCommand().ExecuteAsync(controller, InventoryTab.CityPostcards, viewContext: viewContext));
        }
    }
}
