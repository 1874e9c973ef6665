/*
 * Shows the personal progressive V2 result of a spin on the machine. The static TaskSource runs
 * ExecuteAsync after GetNewDataNode, but only when the new data holds both a SpinResultData and a
 * PersonalProgressiveV2Data. ExecuteAsync first writes the coin value into the symbol's text
 * fields. It then reads the stored progress for the apparatus and active bet from the repository,
 * starts the reward animation and waits for the overlay strategy to finish.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Nodes
{
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Slots.Common.Data;
    using BB.Slots.Common.Data.Betting;
    using BB.Slots.Common.Flow.Graph;
    using BB.Slots.Common.Flow.Modules.Common.Nodes;
    using Data;
    using Reels;
    using Services;
    using BB.Slots.Common.Flow.Modules.Spin.Data;

    internal class PersonalProgressiveV2ApplyNode : IFlowNode<EmptyNodeResult>
    {
        private readonly ISymbolsProvider _symbolsProvider;
        private readonly IBettingManager _bettingManager;
        private readonly IPersonalProgressiveV2OverlayAnimationStrategy _overlayAnimationStrategy;
        private readonly IPersonalProgressiveV2DataRepository _dataRepository;

        public PersonalProgressiveV2ApplyNode(ISymbolsProvider symbolsProvider,
            IBettingManager bettingManager,
            IPersonalProgressiveV2OverlayAnimationStrategy overlayAnimationStrategy,
            IPersonalProgressiveV2DataRepository dataRepository)
        {
            _symbolsProvider = symbolsProvider;
            _bettingManager = bettingManager;
            _overlayAnimationStrategy = overlayAnimationStrategy;
            _dataRepository = dataRepository;
        }

        /// <summary>
        /// Ties the node to GetNewDataNode's NewDataResult. The predicate keeps ExecuteAsync from
        /// running when either data type is absent, so the GetFirstOfType calls below can expect a
        /// value.
        /// </summary>
        public static readonly FlowTaskSource<PersonalProgressiveV2ApplyNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<PersonalProgressiveV2ApplyNode, EmptyNodeResult>
                .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, p, t),
                    PersonalProgressivePresentPredicate);

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData,
            CancellationToken token)
        {
            var stop = newData.Data.GetFirstOfType<SpinResultData>();
            var personalProgressiveData = newData.Data.GetFirstOfType<PersonalProgressiveV2Data>();

            SetSymbolCoinValue(personalProgressiveData.SymbolId, personalProgressiveData.CoinValue);

            // The repository is read here, not the spin data, so the result reflects whatever its
            // Collect methods last stored for this bet index.
            var progressData = _dataRepository.GetPersonalProgress(apparatus.Id, _bettingManager.ActiveBet.Index);
            apparatus.BackGroup.PersonalProgressiveView.AnimateRewards(progressData.Rewards);
            await _overlayAnimationStrategy.ApplyOverlayAsync(apparatus,
                new PersonalProgressiveV2OverlayData(progressData, stop, personalProgressiveData), token);

            // Derives the result from the token state rather than always reporting success, so the
            // flow can tell when the overlay was cut short.
            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// Finds the first symbol with the matching id and sets the "tf_value" text on both its
        /// static and animated nodes, so it reads the same in either state; for example, 12500
        /// becomes "12,500". An unknown id changes nothing.
        /// </summary>
        private void SetSymbolCoinValue(int symbolId, int coinValue)
        {
            var symbol = _symbolsProvider.Wrapper.Symbols.FirstOrDefault(s => s.Description.SymbolId == symbolId);
            if (symbol != null)
            {
                var valueTexts = coinValue.ToCommaSeparatedString();
                symbol.StaticNode.ChangeText(valueTexts, "tf_value");
                symbol.AnimatedNode.ChangeText(valueTexts, "tf_value");
            }
        }

        private static bool PersonalProgressivePresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<SpinResultData>() &&
                   newData.Data.IsPresent<PersonalProgressiveV2Data>();
        }
    }
}
