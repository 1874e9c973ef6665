/*
 * A summary item view with a fly action and its float duration in milliseconds.
 */
using BB.Assets;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Blast.RoundSummary.Views
{
    interface IBlastSummaryItemView : IContentView
    {
        float FlyDurationMs { get; }
        AbstractAction GetFlyAction();
    }
}
