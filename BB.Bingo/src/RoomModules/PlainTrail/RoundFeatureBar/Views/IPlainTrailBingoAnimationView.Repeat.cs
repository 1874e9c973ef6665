/*
 * Contract for a per-bingo win animation: Play starts it, and IntroCompleted marks when the fly
 * step may begin from FlyStartWorldPosition.
 */
using System;
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar.Views
{
    internal interface IPlainTrailBingoAnimationView : IContentView
    {
        event Action IntroCompleted;
        Vector2D FlyStartWorldPosition { get; }
        void Play();
    }
}
