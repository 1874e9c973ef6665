/*
 * Runs the tournament "won" tab. It builds the view from the facade's theme, inflow type and style
 * configs, shows a place image for ranks 1 to 3, and fills the rewards component once started.
 * Collecting processes rewards through the facade. If credits are included, a credits widget
 * animation is registered with the visit animator and played inside a child view context using
 * five credit reward views made on a background thread. Other rewards follow, then an optional
 * feed post is shared, and the tab switches to Participants. OnInitialize must run before OnStart,
 * OnStop and OnDispose, which all use the view.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Events;
using BB.Features.PlayerTournament.Settings;
using BB.Features.PlayerTournament.Tabs.Won.Views;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.VisitAnimator;
using BB.UnitOfWork;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Utils;
using Core;
using Core.UI;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Tabs.Won
{
    public class WonTabController : ControllerBase
    {
        /// <summary>
        /// Inclusive bounds for showing a place image: rank 2 calls SetPlace(2), while rank 0 or 4
        /// leaves the view without a place.
        /// </summary>
        private const int MinRankWithImage = 1;
        private const int MaxRankWithImage = 3;

        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;
        private readonly ITournamentViewFactory _tournamentViewBuilder;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ITournamentFacade _tournamentFacade;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;

        /// <summary>
        /// Assigned only in OnInitialize; the other lifecycle methods and click handlers
        /// dereference it without a null check.
        /// </summary>
        private IWonTabView _view;

        public WonTabController(
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IRewardViewFactory rewardViewFactory,
            IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator,
            ITournamentViewFactory tournamentViewBuilder,
            IFeedpostSharingCommand feedpostSharingCommand,
            ITournamentFacade tournamentFacade,
            IPlayerTournamentSettings playerTournamentSettings)
        {
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _rewardViewFactory = rewardViewFactory;
            _creditsVisitAnimator = creditsVisitAnimator;
            _tournamentViewBuilder = tournamentViewBuilder;
            _feedpostSharingCommand = feedpostSharingCommand;
            _tournamentFacade = tournamentFacade;
            _playerTournamentSettings = playerTournamentSettings;
        }

        protected override void OnInitialize()
        {
            _view = _tournamentViewBuilder.CreateView<IWonTabView>(
                _tournamentFacade.ThemeId,
                _tournamentFacade.InflowType,
                _tournamentFacade.StyleConfigs);

            if (_tournamentFacade.PlayerRank is >= MinRankWithImage and <= MaxRankWithImage)
            {
                _view.SetPlace(_tournamentFacade.PlayerRank);
            }
        }

        protected override async void OnStart()
        {
            _view.CollectClicked += OnCollectClicked;
            _view.CloseClicked += OnCloseClicked;
            Canvas.AddChild(_view);

            // Runs after the view is on the canvas; StopToken lets stopping the controller cancel
            // the rewards setup.
            await _setupRewardsComponentCommand.ExecuteAsync(_view.RewardsComponent,
                _tournamentFacade.PlayerWonTabRewards, StopToken);
        }

        protected override void OnStop()
        {
            // Handlers are detached before the view leaves the canvas, so later clicks no longer
            // reach this controller.
            _view.CollectClicked -= OnCollectClicked;
            _view.CloseClicked -= OnCloseClicked;
            Canvas.RemoveChild(_view, ComponentRemoveMode.Deferred);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        private void OnCloseClicked()
        {
            DispatchBubblingEvent(CloseTournamentPopupEvent.Default);
        }

        private async void OnCollectClicked()
        {
            // The child context is disposed when this handler returns, after the animation and
            // sharing awaits finish.
            using var childViewContext = ViewContext.CreateChild();
            var rewardsHandlerResult = await _tournamentFacade.ProcessRewardsAsync(this, childViewContext);
            // An incomplete result skips reward handling and sharing, but the tab still switches
            // to Participants below.
            if (rewardsHandlerResult.IsCompleted)
            {
                var tournamentRewardHandler = rewardsHandlerResult.Result;
                if (tournamentRewardHandler.IsCreditsContains)
                {
                    // The returned registration stays alive until credits are handled and the
                    // animator's result completes, so the widget animation runs alongside
                    // HandleCreditsAsync.
                    using (await _creditsVisitAnimator
                        .RegisterAnimationAsync(view => PlayAnimationInternalAsync(view, childViewContext, StopToken)))
                    {
                        await tournamentRewardHandler.HandleCreditsAsync();
                        await _creditsVisitAnimator.Result;
                    }
                }

                await tournamentRewardHandler.HandleOthersAsync();

                // With contests enabled the post uses the viral reference id; otherwise it uses
                // the tournament id.
                if (_view.IsShareCheckBoxChecked)
                {
                    var feedpostModel = _playerTournamentSettings.IsContestsEnabled
                        ? Feedpost.ContestComplete(_tournamentFacade.ViralReferenceId)
                        : Feedpost.PlayerTournamentComplete(_tournamentFacade.TournamentId);

                    await _feedpostSharingCommand.ExecuteAsync(this, feedpostModel);
                }
            }

            DispatchBubblingEvent(new SwitchTournamentTabEvent(TournamentTab.Participants));
        }

        /// <summary>
        /// Builds one credits reward view on a background thread and wraps success or failure in an
        /// OperationResult, which StopToken can cancel.
        /// </summary>
        private Task<OperationResult<IContentView>> CreateRewardViewAsync()
        {
            return AsyncOps.TryOnBackgroundThread(() => _rewardViewFactory.Create(RewardType.Credits), StopToken);
        }

        private async Task PlayAnimationInternalAsync(
            ICreditsWidgetView widgetView,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            // Five credit reward views are requested together; a cancelled operation returns
            // before the widget is touched.
            var rewardViewFactory = TransactionFacadeHelper.WrapTasksWithFunc(Enumerable
                .Range(0, 5)
                .Select(i => CreateRewardViewAsync()));

            var rewardsViewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken,
                rewardViewFactory);

            if (rewardsViewsOperation.IsCancelled)
            {
                return;
            }

            // The views exist but the token fired afterwards, so they are disposed here because
            // the finally block below is never reached.
            if (cancellationToken.IsCancellationRequested)
            {
                rewardsViewsOperation.Result.ForEach(v => v.Dispose());
                return;
            }

            // The widget's parent, origin, position and draw order are saved so the finally block
            // can put the widget back exactly.
            var originalParent = (ContainerNode)(object)widgetView.Content.Parent;
            var originalOrigin = widgetView.Content.TransformModel.Origin;
            var originalPosition = widgetView.Content.TransformModel.Position;
            var originalDrawOrder = widgetView.Content.DrawOrder;
            // Only cancellation from this method's token is swallowed; any other exception still
            // runs the finally block and then propagates.
            try
            {
                // The widget is moved into the child context's view for the animation.
                originalParent.RemoveChild(widgetView, ComponentRemoveMode.None);
                viewContext.View.AddChild(widgetView);

                // For a content height of 40, target is (20,20). The parent's world position is
                // converted into the context view's local space and offset by (20,20), and the
                // same (20,20) becomes the origin.
                var halfContentHeight = widgetView.Content.BoundingRect.Height / 2f;
                var target = new Vector2D(halfContentHeight, halfContentHeight);
                var position = viewContext.View.TransformModel.InvertTransformVector(originalParent.TransformModel.WorldTransform.Position) + target;
                widgetView.Content.TransformModel.Position = position;
                widgetView.Content.TransformModel.Origin = target;

                // The collect delegate wraps the widget's own collect animation with fast
                // cancellation on the same token.
                await _view.PlayWinAnimationAsync(
                    rewardsViewsOperation.Result,
                    widgetView.Content,
                    viewContext.View,
                    async () => await widgetView.CollectAnimationAsync().WithFastCancellation(cancellationToken),
                    cancellationToken);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
            }
            finally
            {
                // Reparenting is undone and the saved transform and draw order are restored on
                // every exit path, then the reward views are disposed.
                viewContext.View.RemoveChild(widgetView, ComponentRemoveMode.None);
                widgetView.Content.TransformModel.Origin = originalOrigin;
                widgetView.Content.TransformModel.Position = originalPosition;
                widgetView.Content.DrawOrder = originalDrawOrder;
                originalParent.AddChild(widgetView);
                rewardsViewsOperation.Result.ForEach(v => v.Dispose());
            }
        }
    }
}
