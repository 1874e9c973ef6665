/*
 * Declares the thrown die. The face to show is set by an integer. Interval actions cover starting
 * to move, moving at normal or fast speed, landing and disappearing.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Common.Views
{
    internal interface IThrowingDiceView : IContentView
    {
        void SetDiceFace(int diceFace);
        AbstractIntervalAction GetStartMovingAction();
        AbstractIntervalAction GetStartFastMovingAction();
        AbstractIntervalAction GetMovingAction();
        AbstractIntervalAction GetFastMovingAction();
        AbstractIntervalAction GetLandAction();
        AbstractIntervalAction GetDisappearAction();
    }
}
