/*
 * A tile effect view, placed by the caller, that gives an action chosen by creature type id.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal interface IDaubByColorTileEffectAnimView : IContentView
    {
        void SetPosition(Vector2D position);
        AbstractAction GetDaubAnimAction(int creatureTypeId);
    }
}
