/*
 * Round-summary state that shows PvP ticket progress. It exits at once on cancellation or when no
 * round rewards are stored. Otherwise it loads the summary view, shows the frame, fills it with
 * rewards, animates the ticket counter and waits a configured delay. It then clears the stored
 * rewards and exits.
 */
namespace BB.Bingo.RoomModules.Pvp.Common.RoundSummary
{
    using Bingo.Room.Common.Mods;
    using Bingo.Room.Common.Mods.Factories;
    using Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
    using Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
    using Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
    using Core;
    using Core.Utils;
    using Monosyne.Actions;
    using Monosyne.Actions.Easing;
    using System.Threading.Tasks;
    using Assets;
    using BB.Bingo.RoomModules.Pvp.Common.RoundSummary.Views;
    using Utils;
    using XLog;

    internal class PvpProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PvpProgressState));

        private readonly IPvpInfoProvider _infoProvider;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;

        private IPvpSummaryView _modView;

        public PvpProgressState(PvpProgressStateParameters parameters, IUiFactory uiFactory, IPvpInfoProvider infoProvider, IRoundSummaryCollectItemsHandler[] itemsHandlers, IModsSummaryViewFactory modsSummaryViewFactory)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _infoProvider = infoProvider;
            _modsSummaryViewFactory = modsSummaryViewFactory;
        }

        public override int Order => 80;
        
        private Common.Models.PvpConfigModel Config => _infoProvider.Config;
        private Common.Models.PvpRoundRewardsModel RoundRewards => _infoProvider.RoundRewardsModel;

        /// <summary>
        /// Each early return still calls DoExit, so the state machine moves on in every branch.
        /// </summary>
        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // Rewards are set elsewhere through the info provider; without them there is nothing
            // to show.
            if (RoundRewards == null)
            {
                Log.Info("No round rewards, Summary will be skipped");
                DoExit();
                return;
            }

            // The view is always requested for PvpNormal, whatever arena was played.
            OperationResult<IPvpSummaryView> result = await _modsSummaryViewFactory.GetSummaryViewAsync<IPvpSummaryView>(BingoModifiers.PvpNormal, CancellationToken);

            // Only cancellation is checked before the result is used.
            if (result.IsCancelled)
            {
                DoExit();
                return;
            }
            
            _modView = result.Result;

            StateView.SetView(_modView);
            
            // The steps run in order: show the frame, init the view with tickets and items, show
            // one entry per item, run the counter animation, then wait before leaving.
            await new Flow(CancellationToken, "PvpProgressState Flow")
                .WithTask(StateView.ShowAsync)
                .WithVoid(() =>
                {
                    _modView.Init(RoundRewards.TicketsBeforeRound, RoundRewards.TotalCollectedTickets, RoundRewards.Items);
                }).WithTask(() => _modView.ShowAsync(RoundRewards.Items.Count))
                .WithAction(() => _modView.GetIncreaseAction(RoundRewards.TicketsBeforeRound, RoundRewards.TicketsAfterRound, Config.CounterUpdateDurationMs), FramePulse, CancellationToken)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(Config.DelayBeforeHidingMs, FramePulse, CancellationToken))
                .Run();

            // Cleared only after the flow has run, so the rewards stay readable during every step.
            _infoProvider.ResetLastRoundModel();

            DoExit();
        }
    }
}
