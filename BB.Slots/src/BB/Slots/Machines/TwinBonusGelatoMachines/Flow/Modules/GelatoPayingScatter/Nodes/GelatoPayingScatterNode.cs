/*
 * Plays the scatter-win presentation for a bonus spin once new spin data arrives. It runs only
 * when that data holds a bonus spin result whose type equals ScatterBonusSpinId and bonus payline
 * data whose scatter data is not the shared empty instance. It dims the reels and awaits the
 * scheduled animation of every scattered symbol. Unless the token was cancelled, it then stops the
 * animation and undims the reels, and it returns a result built from the token state.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Data;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Machines.TwinBonusGelatoMachines.Flow.Modules.GelatoPayingScatter.Nodes
{
    #pragma warning disable CS1591
    internal class GelatoPayingScatterNode : IFlowNode<EmptyNodeResult>
    {
        private const int ScatterBonusSpinId = 3;

        private readonly IBettingManager _bettingManager;

        public GelatoPayingScatterNode(IBettingManager bettingManager)
        {
            _bettingManager = bettingManager;
        }

        public static readonly FlowTaskSource<GelatoPayingScatterNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<GelatoPayingScatterNode, EmptyNodeResult>.
                WithTask<GetNewDataNode, NewDataResult>(static (s, a, p, t) => s.ExecuteAsync(a, p, t), ScatterPresentPredicate);

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
        {
            var bonusPlayline = newData.Data.GetFirstOfTypeOrDefault<BonusPaylineData>();

            // One win flag drives every symbol and the whole batch, and reaching the total bet
            // counts as a win: with a total bet of 100, 100 coins won gives true and 99 gives
            // false.
            bool paysWon = bonusPlayline.CoinsWon >= _bettingManager.ActiveBet.TotalBet;

            var scatters = bonusPlayline.ScatterData.ScatteredSymbols;
            var symbolsData = new SymbolAnimationInfo[scatters.Count];
            for (int i = 0; i < scatters.Count; i++)
            {
                var scatter = scatters[i];
                // Scatter X and Y are each reduced by one for the animation info, so a scatter at
                // (1, 3) is animated at (0, 2).
                symbolsData[i] = new SymbolAnimationInfo(scatter.X - 1, scatter.Y - 1, paysWon);
            }

            var batch = new ReelsAnimationBatch(symbolsData, true, paysWon);
            apparatus.GetSceneUnit().DimReels();
            await apparatus.Scheduler.ScheduleTaskFuncAsync(
                _ => apparatus.GetAnimationUnit().StartAnimationAsync(batch, token), token);

            // When the token is cancelled, this node neither stops the animation nor undims the
            // reels.
            if (!token.IsCancellationRequested)
            {
                apparatus.GetAnimationUnit().StopAnimation(batch);
                apparatus.GetSceneUnit().UnDimReels();
            }

            return EmptyNodeResult.FromTokenState(token);
        }

        #region Predicates
        private static bool ScatterPresentPredicate(NewDataResult newData)
        {
            var bonusSpinResult = newData.Data.GetFirstOfTypeOrDefault<BonusSpinResultData>();
            var bonusPaylineData = newData.Data.GetFirstOfTypeOrDefault<BonusPaylineData>();
            return bonusSpinResult is { BonusSpinType: ScatterBonusSpinId } &&
                bonusPaylineData != null &&
                !ReferenceEquals(bonusPaylineData.ScatterData, ScatterPaylineData.Empty);
        }
        #endregion
    }
    #pragma warning restore CS1591
}
