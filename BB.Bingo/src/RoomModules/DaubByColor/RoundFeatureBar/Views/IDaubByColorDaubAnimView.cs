/*
 * A daub animation view placed by the caller that supplies an action for a creature id.
 * StartThrowingPartsRequested signals when parts should begin flying.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Actions;
using System;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal interface IDaubByColorDaubAnimView : IContentView
    {
        event Action StartThrowingPartsRequested;
        void SetPosition(Vector2D position);
        AbstractAction GetDaubAnimAction(int creatureId);
    }
}
