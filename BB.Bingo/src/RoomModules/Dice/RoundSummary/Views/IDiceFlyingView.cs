/*
 * A flying dice view that supplies a fly action and its duration as a float.
 */
using BB.Assets;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Dice.RoundSummary.Views
{
    public interface IDiceFlyingView : IContentView
    {
        float FlyDurationMs { get; }
        AbstractAction GetFlyAction();
    }
}
