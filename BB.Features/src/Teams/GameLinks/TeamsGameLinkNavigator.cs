/*
 * Handles teams game links by checking the player's level against the unlock level, then
 * dispatching a bubbling teams navigation event built from the link's action data. The returned
 * result interrupts the parent popup and lets the caller await the navigation outcome.
 */
using System.Threading;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.FeaturedSystem.GameLinks.Models;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.GameLinks.Models;


namespace BB.Features.Teams.GameLinks
{
    class TeamsGameLinkNavigator : GameLinkNavigatorBase<TeamsLinkActionData>
    {
        private readonly ITeamsSettings _teamsSettings;
        /// <summary>
        /// Read once in the constructor, so a level gained after this navigator is created is not
        /// seen by this instance.
        /// </summary>
        private readonly long _currentLevel;

        public TeamsGameLinkNavigator(ITeamsSettings teamsSettings, GameSession gameSession)
        {
            _teamsSettings = teamsSettings;
            _currentLevel = gameSession.UserInventory.LevelInfo.Level;
        }

        protected override LinkActionHandlingResult Navigate(string link, TeamsLinkActionData linkActionData, GameLinkContext gameLinkContext, CancellationToken token)
        {
            // Blocks only when the feature is active and the player is below UnlockLevel; with the
            // feature inactive, the level is not checked and navigation goes ahead.
            if (_teamsSettings.IsFeatureActive && _currentLevel < _teamsSettings.UnlockLevel)
            {
                return LinkActionHandlingResult.NotHandledResult;
            }

            var navigationModel = TeamNavigationModel.Create(linkActionData.NavigationType, linkActionData.ShouldTriggerFeaturedSystem);
            var findNavigationEvent = new TeamsNavigationAsyncEvent(navigationModel);
            gameLinkContext.Controller.DispatchBubblingEvent(findNavigationEvent);

            // The event is dispatched before this result is built, and the returned delegate only
            // waits for that event's result when it is invoked.
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                    () => findNavigationEvent.WaitForResultAsync());
        }
    }
}
