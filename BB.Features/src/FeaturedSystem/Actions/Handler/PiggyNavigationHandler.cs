/*
 * Turns a piggy link action into a result that interrupts the parent popup and opens the piggy
 * feature with Lobby as its source. The command is taken from a factory when Navigate runs, and it
 * executes only when the caller invokes the deferred function.
 */
using System;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Piggy.Common;
using BB.Features.Piggy.Common.Data;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    internal class PiggyNavigationHandler : IPiggyNavigationHandler
    {
        private readonly Func<IOpenPiggyCommand> _openPiggyCommandFactory;

        public PiggyNavigationHandler(Func<IOpenPiggyCommand> openPiggyCommandFactory)
        {
            _openPiggyCommandFactory = openPiggyCommandFactory;
        }

        /// <summary>
        /// The action argument is ignored; every piggy link opens the same way.
        /// </summary>
        public LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action,
            IViewContext viewContext)
        {
            var openPiggyCommand = _openPiggyCommandFactory();

            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                () => openPiggyCommand.ExecuteAsync(controller, PiggySource.Lobby, viewContext));
        }
    }
}
