/*
 * A day status element on the retention progress that sets a day number at once or animates a
 * change up or down. It also returns fish jump, fish init and status init animations as actions.
 */
using BB.Assets;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements
{
    internal interface IDayStatusView : IRetentionProgressElementView
    {
        void SetProgressDay(
            int day);

        void SetToHiddenState();

        AbstractAction GetFishJumpAnimation();

        AbstractAction GetChangeProgressDayAnimation(
            int day,
            bool increase);

        AbstractAction GetFishInitAnimation();

        AbstractAction GetStatusInitAnimation();
    }
}
