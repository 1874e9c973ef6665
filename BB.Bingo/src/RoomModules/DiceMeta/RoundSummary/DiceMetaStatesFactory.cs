/*
 * Supplies the round-summary states for dice meta: at most one DiceMetaProgressState, built
 * through the injected creation delegate from the provider's round model.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.DiceMeta.Common;
using BB.Bingo.RoomModules.DiceMeta.Common.Models;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.DiceMeta.RoundSummary
{
    internal class DiceMetaStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IDiceMetaModuleInfoProvider _moduleInfoProvider;
        private readonly System.Func<DiceMetaProgressStateParameters, DiceMetaProgressState>
            _createProgressStateFunc;

        public DiceMetaStatesFactory(
            IDiceMetaModuleInfoProvider moduleInfoProvider,
            System.Func<DiceMetaProgressStateParameters, DiceMetaProgressState> createProgressStateFunc
        )
        {
            _moduleInfoProvider = moduleInfoProvider;
            _createProgressStateFunc = createProgressStateFunc;
        }

        /// <summary>
        /// An iterator, so the provider is read when the result is enumerated, not when Create is
        /// called. It yields nothing when the module is inactive or when the round added no
        /// progress, that is, when TotalFromRoundValue is 0.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (_moduleInfoProvider.IsActive == false)
            {
                yield break;
            }

            var itemsProgressModel = _moduleInfoProvider.RoundModel.ItemsProgressModel;
            // May be null when the payload had no collected items; it is passed on to the state
            // unchanged.
            DiceMetaItemsCountModel itemsCountModel = _moduleInfoProvider.RoundModel.CollectedItemsModel;

            if (itemsProgressModel.TotalFromRoundValue == 0)
            {
                yield break;
            }

            var parameters = new DiceMetaProgressStateParameters(itemsCountModel, itemsProgressModel);

            yield return _createProgressStateFunc(parameters);
        }
    }
}
