/*
 * Disposable pre-round character view whose only member sets an int tier number.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal interface IObstacleTrailPreRoundMaximizedCharacterView : IContentView, IDisposableOwner, IDisposable
    {
        void SetTierNumber(int number);
    }
}
