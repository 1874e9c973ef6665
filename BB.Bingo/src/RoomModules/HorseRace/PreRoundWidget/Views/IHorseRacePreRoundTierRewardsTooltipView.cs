/*
 * Tier rewards tooltip contract with a settable tier number. A list of reward item views can be
 * added at once or cleared. It is also an ITooltip.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.UI.Controls;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundTierRewardsTooltipView : IContentView, ITooltip
    {
        int TierNumber { get; set; }
        void AddRewardViews(IReadOnlyList<IHorseRaceTierTooltipRewardView> itemViews);
        void ClearRewardViews();
    }
}
