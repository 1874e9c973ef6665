/*
 * Declares a content view that supplies appear, move and land interval actions, which a caller can
 * sequence.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Common.Views
{
    internal interface IDiceAnimView : IContentView
    {
        AbstractIntervalAction GetLandAction();

        AbstractIntervalAction GetAppearAction();

        AbstractIntervalAction GetMoveAction();
    }
}
