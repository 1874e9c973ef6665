/*
 * Bingo animation view contract: Play starts it, IntroCompleted signals the end of the intro, and
 * a world point marks where flying items start.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Bingo.RoomModules.HorseRace.RoundFeatureBar.Views
{
    interface IHorseRaceBingoAnimationView : IContentView, IDisposableOwner
    {
        event Action IntroCompleted;
        Vector2D StartFlyingItemWorldPosition { get; }
        void Play();
    }
}
