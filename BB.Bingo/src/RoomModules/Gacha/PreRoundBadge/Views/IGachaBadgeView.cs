/*
 * Pre-round Gacha badge content view. It activates eggs by number, resets all eggs, sets the
 * reward text and accepts an additional reward view.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views
{
    public interface IGachaBadgeView: IContentView
    {
        void ActivateEgg(int eggNumber);
        void ResetEggs();
        void SetRewardsText(string rewardText);

        void SetAdditionalRewardView(IContentView additionalReward);
    }
}
