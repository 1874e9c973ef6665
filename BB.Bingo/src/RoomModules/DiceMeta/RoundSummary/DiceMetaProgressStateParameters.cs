/*
 * Carries the collected item counts and the progress model from the states factory into
 * DiceMetaProgressState.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.DiceMeta.Common.Models;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.DiceMeta.RoundSummary
{
    public class DiceMetaProgressStateParameters : RoundSummaryStateParameters
    {
        public DiceMetaItemsCountModel ItemsCountModel;

        public DiceMetaItemsProgressModel ItemsProgressModel;

        public DiceMetaProgressStateParameters(DiceMetaItemsCountModel itemsCountModel,
            DiceMetaItemsProgressModel itemsProgressModel) : base(new RewardModel[] { })
        {
            ItemsCountModel = itemsCountModel;
            ItemsProgressModel = itemsProgressModel;
        }
    }
}
