/*
 * Ladder-wide contract that addresses levels by index: per-index methods return a level's
 * placeholders, its dust pop and hide actions and its additional reward view, and
 * SetLevelRewardText labels it. ProgressMaxValue can only be set. The increase action moves
 * progress toward a won level's node over a duration in milliseconds, and RunIncreasingAnimation
 * and StopIncreasingAnimation form a start and stop pair.
 */
using BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Tools;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public interface IHammerLadderComponent
    {
        int ProgressMaxValue { set; }

        void RunIncreasingAnimation();
        void StopIncreasingAnimation();

        void HideBigWinLevel();

        /// <summary>
        /// Unlike the other methods here, this takes the won level's node instead of its index.
        /// </summary>
        AbstractAction GetIncreaseLadderProgressAction(AbstractNode wonLevelNode, float durationMs);

        AbstractAction GetPopStartPlaceholderDustAction(int levelIndex);

        AbstractAction GetHideDustAction(int levelIndex);

        AbstractNode GetProgressLevelPositionPlaceholder(int levelIndex);

        AbstractNode GetDustAppearPlaceholder(int levelIndex);

        AbstractNode GetLittleRewardPlaceholder(int levelIndex);

        ContainerNode GetBoxAppearPlaceholder(int levelIndex);

        IHammerExternalRewardsContainerView GetAdditionalRewardView(int wonLevelIndex);

        void SetLevelRewardText(int levelIndex, string text);
    }
}
