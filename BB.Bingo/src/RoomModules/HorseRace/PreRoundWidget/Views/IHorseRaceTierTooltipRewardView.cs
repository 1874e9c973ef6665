/*
 * Tooltip reward item contract: a layout element holder that hosts a reward content view, with or
 * without a description string.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Layouts;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRaceTierTooltipRewardView : IContentView, ILayoutElementHolder
    {
        void SetReward(IContentView rewardView);
        void SetRewardWithDescription(IContentView rewardView, string rewardDescription);
    }
}
