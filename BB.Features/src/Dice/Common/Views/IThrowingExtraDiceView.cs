/*
 * Extends the thrown die with appear, loop and stop-looping interval actions for the extra die.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Common.Views
{
    internal interface IThrowingExtraDiceView : IThrowingDiceView
    {
        AbstractIntervalAction GetAppearAction();
        AbstractIntervalAction GetLoopAction();
        AbstractIntervalAction GetStopLoopingAction();
    }
}
