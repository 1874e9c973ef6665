/*
 * A flying item view that can also be placed at an explicit position.
 */
using Monosyne;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal interface IDaubByColorCrazyEffectPartView : IDaubByColorFlyItemView
    {
        void SetPosition(Vector2D position);
    }
}
