/*
 * Builds the multiboard board view on top of BoardViewBuilderBase, leaving the base's finishing
 * and async setup hooks empty and only choosing a background for each tile from that tile's action
 * model.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.Actions;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Multiboard.Builders
{
    internal class MultiboardBoardViewBuilder : BoardViewBuilderBase
    {
        public MultiboardBoardViewBuilder(
            IDiceMinigameDataFacade facade,
            IDiceMinigameViewsFactory minigameViewsFactory,
            IDiceBoardRewardViewFactory diceBoardRewardViewFactory) 
            : base(facade, minigameViewsFactory, diceBoardRewardViewFactory)
        {
        }

        /// <summary>
        /// Nothing runs after the board is built, so the withAppearAnimation flag has no effect for
        /// this board.
        /// </summary>
        protected override void FinishBoardBuilding(IBoardView boardView, bool withAppearAnimation)
        { }

        /// <summary>
        /// Reports success at once, so the base builder never stops here for a failed setup.
        /// </summary>
        protected override Task<bool> SetUpBoardAsync(IBoardView boardView, CancellationToken token)
        {
            return Task.FromResult(true);
        }

        protected override void CustomizeTile(ITileComponent tile, TileModel tileModel)
        {
            tile.SetBackground(GetBackgroundType(tileModel.Action));
        }

        /// <summary>
        /// The checks run in order, so a SurpriseBox collect action wins over its rewards, and a
        /// dice-points first reward gives ExtraRewards. A null action fails both the pattern match
        /// and the null check and gets Common.
        /// </summary>
        private static TileBackgroundType GetBackgroundType(TileActionModel actionModel)
        {
            if (actionModel is CollectRewardsTileActionModel model)
            {
                if (model.ViewType == RewardActionViewType.SurpriseBox)
                {
                    return TileBackgroundType.SurpriseBox;
                }

                // Only the first reward decides; First() throws if Rewards is empty.
                if (model.Rewards.First().Type == RewardType.DicePoints)
                {
                    return TileBackgroundType.ExtraRewards;
                }
            }

            // A collect-rewards action that matched neither case above still reaches this check.
            if (actionModel != null && actionModel.Type == TileActionType.ExtraDiceRoll)
            {
                return TileBackgroundType.ExtraRewards;
            }

            return TileBackgroundType.Common;
        }
    }
}
