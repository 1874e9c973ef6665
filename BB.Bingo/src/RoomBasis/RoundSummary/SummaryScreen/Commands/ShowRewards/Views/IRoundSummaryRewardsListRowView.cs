/*
 * Base contract for a reward list row: it exposes the reward it holds, takes a new reward through
 * a setter, and returns its hide animation as an action.
 */
using JetBrains.Annotations;
using Monosyne.Actions;
using BB.Assets;
using ContentSystem.Scenes;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards.Views
{
    internal interface IRoundSummaryRewardsListRowView : IContentView
    {
        RoundSummaryListRowReward Reward { get; }

        /// <summary>
        /// The reward passed in is annotated as never null.
        /// </summary>
        void SetReward([NotNull] RoundSummaryListRowReward reward);
        
        [NotNull]
        AbstractAction GetHideAction();  
    }
}
