/*
 * Declares the pre-round path progress bar, set from a minimum, current and maximum value, with
 * milestone views placed at float positions rather than tied to models.
 */
namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFirePreRoundTierContentPathProgressBarComponent
    {
        void InitializeProgressBar(int minValue, float currentValue, int maxValue);

        void SetProgress(float progress);

        void AddMilestoneView(
            ICatchAndFireProgressWidgetMilestoneView milestoneView,
            float milestonePosition);
    }
}
