/*
 * Pre-round obstacle element: it sets a tier number, a completed state and an integer progress
 * percent, holds a character view and exposes a Vector2D character position.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal interface IObstacleTrailPreRoundMaximizedObstacleView : IContentView, IDisposableOwner, IDisposable
    {
        Vector2D CharacterPosition { get; }
        void SetTierNumber(int number);
        void SetCompleted();
        void SetProgress(int progressPercent);
        void SetCharacter(IObstacleTrailPreRoundMaximizedCharacterView characterView);
    }
}
