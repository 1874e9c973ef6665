/*
 * Exposes an announce placeholder and picks a fly reward placeholder from the total reward count
 * and an index.
 */
using Monosyne.Scene.V3;
namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views {
    public interface IPirateRoundSummaryFlyRewardsComponent {
        ContainerNode AnnouncePlaceholder { get; }

        ContainerNode GetFlyRewardsPlaceholder(int rewardsTotalAmount, int rewardPlaceholderIndex);
    }
}
