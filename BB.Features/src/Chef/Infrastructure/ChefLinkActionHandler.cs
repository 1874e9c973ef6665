/*
 * Handles a game link by converting it to a chef link. It returns a result that interrupts the
 * parent popup and carries a deferred open action. Tiers-table links use the tiers-table popup
 * command. Every other converted link uses a command made by the factory and opens with Deeplink
 * as its source. Links that cannot be converted return the close result, and nothing is opened.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain;
using BB.Features.Chef.External.TiersTablePopup;
using BB.Features.Chef.Popup;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using System.Diagnostics.CodeAnalysis;


namespace BB.Features.Chef.Infrastructure
{
    internal class ChefLinkActionHandler : IChefLinkActionHandler
    {
        private readonly Func<IOpenChefCommand> _openChefCommandFactory;
        private readonly IChefLinkActionConverter _linkActionConverter;
        private readonly IOpenChefTiersTablePopupCommand _openChefTiersTablePopupCommand;

        public ChefLinkActionHandler(Func<IOpenChefCommand> openChefCommandFactory,
            IChefLinkActionConverter linkActionConverter,
            IOpenChefTiersTablePopupCommand openChefTiersTablePopupCommand)
        {
            _openChefCommandFactory = openChefCommandFactory;
            _linkActionConverter = linkActionConverter;
            _openChefTiersTablePopupCommand = openChefTiersTablePopupCommand;
        }

        public LinkActionHandlingResult Handle(ControllerBase controller,
            GameLinkAction action,
            IViewContext viewContext = null)
        {
            if (_linkActionConverter.TryConvert(action, out ChefLinkAction chefLinkAction))
            {
                Func<Task> executeAsync;
                // The tiers-table popup needs only the chef id, so the rest of the chef link
                // action is not passed on.
                if (chefLinkAction.Link == ChefLink.OpenTiersTable)
                {
                    executeAsync = () => _openChefTiersTablePopupCommand.ExecuteAsync(controller,
                        chefLinkAction.ChefId, viewContext);
                }
                else
                {
                    // The factory is called during Handle, not inside the lambda, so a new command
                    // is made for each handled link even if executeAsync is never run.
                    var openChefCommand = _openChefCommandFactory();
                    executeAsync = () =>
                        openChefCommand.ExecuteAsync(controller, chefLinkAction, ChefOpenSource.Deeplink, viewContext);
                }

                // Nothing opens yet. The command runs only when the caller invokes executeAsync.
                return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, executeAsync);
            }

            return LinkActionHandlingResult.CloseResult;
        }
    }
}
