/*
 * A fly animation view that is also a disposable content view, whose tool type is set as an int.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using ContentSystem.Scenes;
using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailFlyToolView : IModFlyAnimView, IContentView, IDisposableOwner, IDisposable
    {
        void SetToolType(int toolType);
    }
}
