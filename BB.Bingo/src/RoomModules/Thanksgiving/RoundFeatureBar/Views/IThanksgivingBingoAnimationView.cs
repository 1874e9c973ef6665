/*
 * Describes a bingo animation view that plays on demand, raises IntroCompleted, and exposes the
 * world position a flying item starts from.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views
{
    internal interface IThanksgivingBingoAnimationView : IContentView, IDisposableOwner
    {
        event Action IntroCompleted;

        Vector2D StartFlyingItemWorldPosition { get; }

        void Play();
    }
}
