/*
 * Builds the wait-a-second popup from a path resolved for the current session id. The base
 * controller calls CreatePopup once in OnInitialize and then handles showing, clicks, the result,
 * analytics and disposal.
 */
using BB.Assets;
using BB.Commands;
using BB.MonosyneExt;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Domain.Sessions;
using BB.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    /// <summary>
    /// Shows the "wait a second" popup for the current session and reports Confirmed or ChangePicks
    /// through the base class.
    /// </summary>
    internal class GoldenPantryExitConfirmationPopupController : GoldenPantryConfirmationPopupControllerBase<IGoldenPantryWaitASecondPopup>
    {
        /// <summary>
        /// Used only in CreatePopup, to turn the session id into the popup's resource path.
        /// </summary>
        private readonly IChefResourcesPathResolver _pathResolver;

        /// <summary>
        /// Instantiates the popup interface from that path.
        /// </summary>
        private readonly IUiFactory _uiFactory;

        public GoldenPantryExitConfirmationPopupController(
            ChefSession session,
            IChefResourcesPathResolver pathResolver,
            IUiFactory uiFactory,
            IShowPopupCommand showPopupCommand,
            IChefAnalytics chefAnalytics) : 
            base(showPopupCommand, chefAnalytics, session)
        {
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// Runs once from the base OnInitialize, so Session is already set by the constructor.
        /// </summary>
        protected override IGoldenPantryWaitASecondPopup CreatePopup() =>
            _uiFactory.Create<IGoldenPantryWaitASecondPopup>(
                _pathResolver.GetGoldenPantryWaitASecondPopupPath(Session.Id));
    }
}
