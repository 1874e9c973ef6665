/*
 * Plays the bingo animation, raises IntroCompleted after its intro, and gives the world position
 * where flying items start.
 */
using BB.Assets;

using ContentSystem.Scenes;

using Monosyne;

using System;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    internal interface IPlainTrailBingoAnimationView : IContentView, IDisposableOwner
    {
        event Action IntroCompleted;

        Vector2D FlyStartWorldPosition { get; }

        void Play();
    }
}
