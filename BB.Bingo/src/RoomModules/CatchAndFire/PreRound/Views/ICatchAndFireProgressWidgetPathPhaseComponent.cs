/*
 * Declares the path phase part of the progress widget, which adds a progress setter taking a
 * minimum, a value and a maximum, and milestone views placed at float positions.
 */
namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFireProgressWidgetPathPhaseComponent 
        : ICatchAndFireProgressWidgetCharacterIconComponent
    {
        void SetProgress(int minValue, float value, int maxValue);
        void AddMilestoneView(ICatchAndFireProgressWidgetMilestoneView milestoneView, float milestonePosition);
    }
}
