/*
 * Declares the character icon part of a progress widget: its node, a shine state and its world
 * position.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFireProgressWidgetCharacterIconComponent
    {
        ControlNode CharacterIconNode { get; }
        void ShowShineCharacterIconState();
        Vector2D GetCharacterIconWorldPosition();
    }
}
