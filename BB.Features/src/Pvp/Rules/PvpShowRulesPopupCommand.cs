/*
 * Opens the PvP rules popup for the current event's theme and returns the player's choice. It asks
 * the views factory for the view and returns an empty result if loading was cancelled. It then
 * builds a showing behavior that fades the popup using durations taken from the view and awaits
 * the popup command. The view is disposed once that await finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Factories;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Utils;
using Core;

namespace BB.Features.Pvp.Rules
{
    internal class PvpShowRulesPopupCommand : IPvpShowRulesPopupCommand
    {
        private readonly IPvpDataContext _dataContext;
        private readonly Func<PvpShowingBehaviorFactory> _showingBehaviorFactoryFunc;
        private readonly IPvpViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;

        public PvpShowRulesPopupCommand(
            IPvpDataContext dataContext,
            Func<PvpShowingBehaviorFactory> showingBehaviorFactoryFunc,
            IPvpViewsFactory viewsFactory,
            IShowPopupCommand showPopupCommand)
        {
            _dataContext = dataContext;
            _showingBehaviorFactoryFunc = showingBehaviorFactoryFunc;
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
        }

        public async Task<IOperationResult<PvpRulesPopupResult>> ExecuteAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            var popupResult = await _viewsFactory.CreateRulesPopupViewAsync(_dataContext.Event.ThemeName, token);
            // Checks both the factory's cancellation flag and the token, since the token may be
            // cancelled after the view has loaded. A loaded view is released through
            // DisposeIfCompleted before returning.
            if (popupResult.IsCancelled || token.IsCancellationRequested)
            {
                popupResult.DisposeIfCompleted();

                // A result built with no value is returned, and no popup is shown.
                return new OperationResult<PvpRulesPopupResult>();
            }

            // using var disposes the view when the method ends, which is after the popup has
            // closed.
            using var view = popupResult.Result;

            var showingBehavior = _showingBehaviorFactoryFunc()
                .SetupDefaultSettings(true)
                .Setup(behavior =>
                {
                    // ShowOptions and HideOptions are assigned here, not ORed. So which flags
                    // remain depends on the order in which the factory applies its setup actions.
                    behavior.ShowOptions = ShowingBehaviorOptions.ShowFade;
                    behavior.HideOptions = ShowingBehaviorOptions.HideFade;

                    // Durations come from the view's fade_in and fade_out states, so the popup
                    // fade follows the scene's own timing, moving between 0 and 0.8.
                    behavior.FadeInSettings =
                        new FadeAnimationSettings(view.FadeInDurationMs, 0f, 0.8f);
                    behavior.FadeOutSettings =
                        new FadeAnimationSettings(view.FadeOutDurationMs, 0.8f, 0f);
                })
                .Create();

            // The closing buttons set Default or ReplayTutorial in the view, and the popup
            // command's result is returned unchanged.
            return await _showPopupCommand.ShowPopupAsync(view, viewContext, token, showingBehavior);
        }
    }
}
