/*
 * Base for flying item views, exposing a default and an idle interval action for the caller to
 * run.
 */
using BB.Assets;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal interface IDaubByColorFlyItemView : IContentView
    {
        AbstractIntervalAction GetDefaultAction();
        AbstractIntervalAction GetIdleAction();
    }
}
