/*
 * Plays the blast mod's page of the round summary after the base state's entering step. It fetches
 * the shared blast summary view through the mods summary factory, groups this round's rewards into
 * item rows and sums their points. It then runs one flow: show the frame, init the view with the
 * round's old progress and extra pick balance, show the rows, animate the bar to its new values,
 * and wait the configured delay. Each return path, including cancellation before or after loading
 * the view, ends in DoExit.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Blast.Common;
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.Bingo.RoomModules.Blast.RoundSummary.Animations;
using BB.Bingo.RoomModules.Blast.RoundSummary.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.Blast.RoundSummary
{
    /// <summary>
    /// Round summary step of the blast mod: the items won this round, then the bar and the extra
    /// pick balance moving from their values before the round to the new ones.
    /// </summary>
    internal class BlastState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly RoundSummaryStateParameters _parameters;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
        private readonly IBlastInfoProvider _infoProvider;
        private readonly IBlastSummaryAnimator _summaryAnimator;

        public BlastState(RoundSummaryStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IModsSummaryViewFactory modsSummaryViewFactory,
            IBlastInfoProvider infoProvider,
            IBlastSummaryAnimator summaryAnimator)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _modsSummaryViewFactory = modsSummaryViewFactory;
            _infoProvider = infoProvider;
            _summaryAnimator = summaryAnimator;
        }

        /// <summary>
        /// The value by which the summary places this state among its other states.
        /// </summary>
        public override int Order => 35;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Checked after the base step, so a summary cancelled in the meantime skips loading
            // the view.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // The four blast mods share one summary object (BlastPathResolver), so the normal one
            // asks for it.
            var viewResult = await _modsSummaryViewFactory.GetSummaryViewAsync<IBlastSummaryAnimView>(BingoModifiers.BlastNormal, CancellationToken);
            if (viewResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var modView = viewResult.Result;
            StateView.SetView(modView);

            // One row per item type, in type order; the points of all rewards fill the bar.
            var items = _parameters.Rewards
                .GroupBy(r => r.Options.Blast.ItemType)
                .OrderBy(g => g.Key)
                .SelectArray(g => new BlastItemsModel(g.Key, g.Sum(r => r.Amount)));
            // Points are summed over all rewards, not per row. For example, rewards of types 2, 1
            // and 2 with amounts 3, 4 and 5 and points 10, 0 and 5 give the rows (1, 4) and (2, 8)
            // and 15 points in total.
            var totalPoints = _parameters.Rewards.Sum(r => r.Options.Blast.Points);
            // The round model supplies the starting values for Init and, together with the config,
            // drives the bar animation and the closing delay.
            var roundModel = _infoProvider.RoundModel;
            var config = _infoProvider.ConfigModel;

            // The steps run in order, all with the state's token. The view is initialised before
            // ShowAsync is told how many rows there are, and DelayBeforeHidingMs keeps the result
            // on screen before DoExit.
            await new Flow(CancellationToken, nameof(BlastState) + " Flow")
                .WithTask(StateView.ShowAsync)
                .WithVoid(() => modView.Init(totalPoints, roundModel.OldProgressValue, items, roundModel.OldExtraPickBalance))
                .WithTask(() => modView.ShowAsync(items.Length))
                .WithTask(() => _summaryAnimator.AnimateProgressBarAsync(modView, roundModel, config, FramePulse, CancellationToken))
                .WithTask(() => GameTimer.Wait(config.DelayBeforeHidingMs, FramePulse, CancellationToken))
                .Run();

            DoExit();
        }
    }
}
