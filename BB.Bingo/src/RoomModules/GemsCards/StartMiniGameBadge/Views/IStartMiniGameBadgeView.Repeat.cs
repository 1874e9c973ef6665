/*
 * Start mini-game badge content view whose one event, Clicked, reports clicks.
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
