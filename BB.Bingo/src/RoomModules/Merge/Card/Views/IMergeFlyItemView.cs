/*
 * Extends the mod fly animation view with a flight-start event and a type setup by item index.
 */
using System;
using BB.Bingo.Room.Common.Mods.ModViews;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal interface IMergeFlyItemView : IModFlyAnimView
    {
        event Action FlightStarted;
        
        void SetupType(int itemIndex);
    }
}
