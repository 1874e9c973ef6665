/*
 * Contract for a progress-increase view supplying flying and hide interval actions, and rotatable
 * by an angle.
 */
using BB.Assets;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public interface IProgressBarIncreaseAnimView : IContentView
    {
        AbstractIntervalAction GetFlyingAction();
        
        AbstractIntervalAction GetHideAction();

        void SetAngle(double angle);
    }
}
