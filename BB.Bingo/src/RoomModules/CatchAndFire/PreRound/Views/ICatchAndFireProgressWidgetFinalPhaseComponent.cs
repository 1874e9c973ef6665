/*
 * Declares the final phase part of the progress widget, which adds a progress setter taking a
 * minimum, a value and a maximum.
 */
namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFireProgressWidgetFinalPhaseComponent 
        : ICatchAndFireProgressWidgetCharacterIconComponent
    {
        void SetProgress(int minValue, float value, int maxValue);
    }
}
