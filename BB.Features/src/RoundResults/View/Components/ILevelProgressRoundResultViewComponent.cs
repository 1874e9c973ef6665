/*
 * Declares a round result component for level progress with three progress bars for basic xp, VIP
 * xp and an underlay. A caller sets the current and next level data with the user's xp, turns VIP
 * progress on or off or switches to basic, and gets an interval action for showing the chest
 * ticket.
 */
using BB.Features.User.Models;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.RoundResults.View.Components
{
    public interface ILevelProgressRoundResultViewComponent : IRewardRoundResultViewComponent
    {
        ProgressBarNode BasicXpProgressBar { get; }
        ProgressBarNode VipXpProgressBar { get; }
        ProgressBarNode XpUnderlayProgressBar { get; }

        AbstractIntervalAction GetShowChestTicketAction();

        void SetLevelData(LevelInfoModel curLevelData, LevelInfoModel nextLevelData, long userXp);
        void TurnOnVipProgress();
        void TurnOffVipProgress();
        void SwitchToBasicProgress();
    }
}
