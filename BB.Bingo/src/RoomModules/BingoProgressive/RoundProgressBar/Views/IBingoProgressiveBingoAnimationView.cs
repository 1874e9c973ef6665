/*
 * Animation view started with Play; it raises IntroCompleted and exposes, in world coordinates,
 * where flying items start.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar.Views
{
    internal interface IBingoProgressiveBingoAnimationView : IContentView, IDisposableOwner
    {
        event Action IntroCompleted;
        Vector2D StartFlyingItemWorldPosition { get; }
        void SetPromoState(bool active);
        void Play();
    }
}
