/*
 * Shows a tournament popup that plays a points-collection animation for a set of rewards. On start
 * it shows a spinner overlay while it downloads the theme's resources and builds the popup view on
 * a background thread, then shows the popup. It starts the popup's completion animation with the
 * summed points and completes once showing finishes. A failed download reports an error and
 * cancels, and a cancelled build leaves no popup. Stopping cancels any created popup and
 * completes, and disposal releases it.
 */
namespace BB.Features.PlayerTournament.Common.CollectPoints
{
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.ErrorHandling;
    using BB.Features.ErrorHandling.ErrorReporter;
    using BB.Features.Models.Rewards;
    using BB.Features.PlayerTournament.Common.ResourceLoader;
    using BB.Features.PlayerTournament.Common.ViewBuilding;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.UI.ShowingBehavior;
    using BB.MonosyneExt;
    using Core;
    using Core.Utils;
    using Monosyne;

    public class CollectTournamentPointsController : ControllerWithResultBase
    {
        /// <summary>
        /// Reported through the error handler here, in addition to the error popup that the
        /// resource loader itself shows with its own code.
        /// </summary>
        private const int ResourcesLoadingErrorCode = 80004;

        private readonly Parameters _parameters;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ITournamentResourceLoader _tournamentResourceLoader;
        private readonly ITournamentViewFactory _tournamentViewFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowPopupCommand _showPopupCommand;
        /// <summary>
        /// Assigned only after the view has been built inside OnStart, so it stays null if start
        /// ends early; OnStop checks for null and OnDispose uses DisposeIfNotNull for that reason.
        /// </summary>
        private IPlayerTournamentCollectPointsPopup _popup;

        public CollectTournamentPointsController(
            Parameters parameters,
            IOverlayFactory overlayFactory,
            ITournamentResourceLoader tournamentResourceLoader,
            ITournamentViewFactory tournamentViewFactory,
            IErrorHandler errorHandler,
            IShowPopupCommand showPopupCommand)
        {
            _parameters = parameters;
            _overlayFactory = overlayFactory;
            _tournamentResourceLoader = tournamentResourceLoader;
            _tournamentViewFactory = tournamentViewFactory;
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Declared async void, so the base class cannot await it; the outcome is signalled only
        /// through Cancel or Complete.
        /// </summary>
        protected override async void OnStart()
        {

            // Disposing the overlay at the end of the using block hides the spinner before the
            // popup is shown, and also on both early returns.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                // Theme and inflow type come from the first reward only; First throws on an empty
                // Rewards collection, so callers must pass at least one reward.
                var themeId = GetThemeId();
                
                // Passing null as the badge id means no badge scene is requested.
                if (!await _tournamentResourceLoader.DownloadAllResourcesAsync(themeId, null, ViewContext, StopToken))
                {
                    _errorHandler.Handle(new ReportableError(ResourcesLoadingErrorCode,
                        "Can not load resources, during show collect tournament points popup."));

                    Cancel();
                    return;
                }

                var dataPopup = await CreatePopupAsync(themeId, GetInflowType(), StopToken);
                
                // When creation is cancelled _popup is never assigned, so OnStop and OnDispose
                // have nothing to cancel or release.
                if (dataPopup.IsCancelled)
                {
                    Cancel();
                    return;
                }
            
                _popup = dataPopup.Result;
            }
            
            // The show task is started but awaited later, so the completion animation is triggered
            // while the popup is being shown.
            var popupTask = _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, ShowingBehaviors.InvisibleSnapshot);

            // Points from every reward are added together; for example, rewards with 10 and 15
            // points animate 25.
            var pointsAmount = _parameters.Rewards.Sum(r => r.Options.PlayerTournament.Points);
            _popup.ShowCompleteAnimation(pointsAmount, _parameters.ShowChestAnimation);
            
            await popupTask;
            
            // Reached only after the show task finishes, so the controller's result follows the
            // popup closing.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.Cancel();
            }
            
            Complete(Unit.Nothing);
        }

        protected override void OnDispose()
        {
            _popup.DisposeIfNotNull();
        }
        
        private int GetThemeId()
        {
            return _parameters.Rewards.First().Options.PlayerTournament.ThemeId;
        }

        private TournamentInflowType GetInflowType()
        {
            return _parameters.Rewards.First().Options.PlayerTournament.InflowType;
        }

        /// <summary>
        /// Builds the view on a background thread; if the token was cancelled by the time the view
        /// exists, the view is disposed here and an empty result is returned, so the caller never
        /// receives a view it would not release.
        /// </summary>
        private async Task<OperationResult<IPlayerTournamentCollectPointsPopup>> CreatePopupAsync(int themeId, TournamentInflowType inflowType, CancellationToken cancellationToken)
        {
            var operation = await AsyncOps.TryOnBackgroundThread(() => 
                _tournamentViewFactory.CreateView<IPlayerTournamentCollectPointsPopup>(themeId, inflowType), cancellationToken);

            if (operation.IsCompleted && cancellationToken.IsCancellationRequested)
            {
                operation.Result.Dispose();
                return new OperationResult<IPlayerTournamentCollectPointsPopup>();
            }

            return operation;            
        }
        
        /// <summary>
        /// Input for the controller; Rewards must not be empty, because theme and inflow are read
        /// from its first item while points are summed over all of them.
        /// </summary>
        public class Parameters
        {
            public readonly IReadOnlyCollection<RewardModel> Rewards;
            public readonly bool ShowChestAnimation;

            public Parameters(IReadOnlyCollection<RewardModel> rewards, bool showChestAnimation)
            {
                Rewards = rewards;
                ShowChestAnimation = showChestAnimation;
            }
        }
    }
}
