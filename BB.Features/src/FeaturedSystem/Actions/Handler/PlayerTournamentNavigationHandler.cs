/*
 * Decides whether a tournament link action can open a tournament. If it can, the returned result
 * interrupts the parent popup and runs the open-tournament command with the action's destination
 * and a deep-link source. If it cannot, the link is reported as not handled.
 */
using System;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.PlayerTournament.Commands;
using BB.Features.PlayerTournament.Settings;
using OpenPlayerTournamentSource = BB.Features.PlayerTournament.Analytics.OpenPlayerTournamentSource;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class PlayerTournamentNavigationHandler : IPlayerTournamentNavigationHandler
    {
        private readonly Func<IOpenTournamentCommand> _openTournamentCommandFactory;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;

        public PlayerTournamentNavigationHandler(Func<IOpenTournamentCommand> openTournamentCommandFactory, IPlayerTournamentSettings playerTournamentSettings)
        {
            _openTournamentCommandFactory = openTournamentCommandFactory;
            _playerTournamentSettings = playerTournamentSettings;
        }
        
        public LinkActionHandlingResult Navigate(ControllerBase controller, GameLinkAction action, IViewContext viewContext = null)
        {
            // A numeric destination always opens, even when contests are disabled or in hidden
            // mode. For example, destination "42" passes while the settings are off, but "lobby"
            // passes only when contests are enabled and not hidden.
            if ((
                    _playerTournamentSettings.IsContestsEnabled && 
                    !_playerTournamentSettings.IsContestsHiddenModeEnabled) 
                || int.TryParse(action.Destination, out _))
            {
                var openTournamentCommand = _openTournamentCommandFactory();
            
                // The destination string is passed through unparsed, and the third argument is the
                // parameter's default value.
                return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, 
                    () => openTournamentCommand.ExecuteAsync(controller, action.Destination, default, OpenPlayerTournamentSource.DeepLink, viewContext));
            }

            return LinkActionHandlingResult.NotHandledResult;
        }
    }
}
