/*
 * A clickable start-minigame badge view that raises Clicked.
 */
using System;
using BB.Assets;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views
{
    public interface IStartMiniGameBadgeView : IContentView
    {
        event Action Clicked;
    }
}
