/*
 * Declares the bingo animation. Play starts it and IntroCompleted is raised when the intro
 * completes. It also has a mode and a world position where a fly starts.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.CatchAndFire.Round.Views
{
    internal interface ICatchAndFireBingoAnimationView : IContentView, IDisposableOwner
    {
        event Action IntroCompleted;

        void Play();
        void SetMode(int mode);
        Vector2D GetFlyStartWorldPosition();
    }
}
