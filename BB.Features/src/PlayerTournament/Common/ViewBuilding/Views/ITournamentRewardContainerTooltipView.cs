/*
 * Tooltip that is set with a title, a description and a reward rarity.
 */
using BB.Features.Models.Rewards;
using BB.UI.Controls;

namespace BB.Features.PlayerTournament.Common.ViewBuilding.Views
{
	public interface ITournamentRewardContainerTooltipView : ITooltip
    {
        void SetData(string title, string description, RewardRarity rewardRarity);
    }
}
