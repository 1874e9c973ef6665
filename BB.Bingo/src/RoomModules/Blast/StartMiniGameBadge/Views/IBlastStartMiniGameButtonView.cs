/*
 * Start-mini-game badge with a click event, an extra picks count and a timer started from an
 * expiration date.
 */
using System;
using BB.Assets;

namespace BB.Bingo.RoomModules.Blast.StartMiniGameBadge.Views
{
    interface IBlastStartMiniGameButtonView : IContentView
    {
        event Action Clicked;
        void SetExtraPicks(int extraPicks);
        void StartTimer(DateTime expirationDate);
    }
}
