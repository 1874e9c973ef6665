/*
 * A disposable content view for one element of the maximized trail, which takes a tier number and
 * a character view to show.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views {
    internal interface IObstacleTrailPreRoundMaximizedTrailElementView : IContentView, IDisposableOwner, IDisposable {
        void SetTierNumber(int number);

        void SetCharacter(IObstacleTrailPreRoundMaximizedCharacterView characterView);
    }
}
