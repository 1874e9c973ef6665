/*
 * Declares a bet button view that is configured with a bet model and exposes that model back. It
 * raises a click event and toggles checked and enabled states separately.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using Monosyne.Units.Geometry;

namespace BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views
{
    public interface IBettingGameBetButtonView : IContentView
    {
        event Action Clicked;
        
        MiniGameBetModel Model { get; }
        
        void Configure(MiniGameBetModel model);
        
        void ToggleChecked(bool isChecked);
        
        void ToggleEnabled(bool isEnabled);
    }
}
