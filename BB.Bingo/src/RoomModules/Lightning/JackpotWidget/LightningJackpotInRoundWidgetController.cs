/*
 * Runs the in-round Lightning jackpot widget. On start it builds the widget view sized by the
 * config's ProgressBarItemsCount, activates the jackpots for the selected mode, and then creates
 * the cards' progress-bars controller as a child. Completed-card events claim slots through
 * _filledIndicatorsCount, which hands each event the next indicator and stops at the slot count.
 * Subclasses add work through OnWidgetViewCreatedAsync and can use the protected factory, provider
 * and command.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using BB.Commands;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget
{
    /// <summary>
    /// The room's Lightning jackpot widget during the round: shows the jackpots of the round, runs
    /// the cards' progress bars, and fills one bar indicator for each completed card bar that flies
    /// to it.
    /// </summary>
    internal class LightningJackpotInRoundWidgetController : ControllerBase
    {
        protected readonly ILightningViewsFactory ViewsFactory;
        protected readonly ILightningInfoProvider InfoProvider;
        protected readonly ICreateControllerCommand CreateControllerCommand;
        private readonly ILightningAnimator _animator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        /// <summary>
        /// Index of the next free indicator slot. It is incremented before the fly view is awaited,
        /// so two events arriving close together get different slots.
        /// </summary>
        private int _filledIndicatorsCount;

        public LightningJackpotInRoundWidgetController(ILightningViewsFactory viewsFactory,
            ILightningInfoProvider infoProvider, ICreateControllerCommand createControllerCommand,
            ILightningAnimator animator, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            ViewsFactory = viewsFactory;
            InfoProvider = infoProvider;
            CreateControllerCommand = createControllerCommand;
            _animator = animator;
        }

        public override bool HasFastInitialization => true;

        protected ILightningJackpotWidgetView WidgetView { get; private set; }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var viewResult = await ViewsFactory.CreateJackpotWidgetViewAsync(InfoProvider.Config.ProgressBarItemsCount, StopToken);
            // Checked after the await because the controller may have died while the view loaded;
            // a view that did finish is disposed, since nothing else takes it.
            if (viewResult.IsCancelled || IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            WidgetView = viewResult.Result;
            Canvas.AddChild(WidgetView.Content);
            // Jackpots come from the round model, filtered by the id of the mode currently
            // selected in the module info.
            WidgetView.ActivateJackpots(InfoProvider.RoundModel.GetJackpotsByModeId(_bffModuleInfoProvider.SelectedMode.ModeId), false, false);
            WidgetView.ShowBar();

            var barsResult = await CreateControllerCommand.CreateControllerAsync<LightningRoundCardsProgressBarsController>(
                null, ViewContext, Canvas, null, StopToken);
            // If creating the bars controller does not complete, the widget runs without it and
            // still calls OnWidgetViewCreatedAsync.
            if (barsResult.IsCompleted)
            {
                AddController(barsResult.Result);
            }

            await OnWidgetViewCreatedAsync();
        }

        protected virtual Task OnWidgetViewCreatedAsync() => Task.CompletedTask;

        protected override void OnStop()
        {
        }

        /// <summary>
        /// WidgetView is null when OnStart never received the view, and then there is nothing to
        /// detach.
        /// </summary>
        protected override void OnDispose()
        {
            if (WidgetView != null)
            {
                Canvas.RemoveChild(WidgetView.Content);
                WidgetView.Dispose();
                WidgetView = null;
            }
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Completed card bars are handled here, and all other events go to the base handler.
            if (e is LightningCompletedCardProgressBarEvent completedEvent)
            {
                CollectCompletedCardBar(completedEvent);
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// The completed card's bar flies to the next free bar slot, and that slot's indicator
        /// lights up; bars past the last slot are not collected.
        /// </summary>
        private async void CollectCompletedCardBar(LightningCompletedCardProgressBarEvent e)
        {
            // With ProgressBarItemsCount 5, the sixth and later events find the count at 5 and
            // return without claiming a slot.
            if (WidgetView == null || _filledIndicatorsCount >= InfoProvider.Config.ProgressBarItemsCount)
            {
                return;
            }

            var indicatorIndex = _filledIndicatorsCount++;
            // Power-up cards use a different fly bar view.
            var flyBarResult = e.IsPowerUp
                ? await ViewsFactory.CreatePowerUpCardFlyBarViewAsync(StopToken)
                : await ViewsFactory.CreateCardFlyBarViewAsync(StopToken);
            if (flyBarResult.IsCompleted && IsControllerAlive)
            {
                var placeholder = WidgetView.GetBarFlyItemTargetPlaceholder(indicatorIndex);
                // Hiding the card's own bar is deferred to onFlyingStarted, so it disappears only
                // when the copy starts to fly.
                await _animator.ShowCardProgressBarFlyAnimationAsync(flyBarResult.Result, e.BingoCard,
                    placeholder, Canvas, () => e.CardBarView.Content.Visible = false, StopToken);
                flyBarResult.Result.Dispose();
            }

            // The indicator lights even if the fly view failed to load, as long as the controller
            // is alive; the slot stays claimed either way.
            if (IsControllerAlive)
            {
                WidgetView.ShowBarIndicator(indicatorIndex);
            }
        }
    }
}
