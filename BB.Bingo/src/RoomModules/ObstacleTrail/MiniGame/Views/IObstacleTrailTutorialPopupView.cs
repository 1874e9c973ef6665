using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    /// <summary>
    /// Tutorial popup of the mini-game, shown with auto-close and disposed after it closes.
    /// </summary>
    internal interface IObstacleTrailTutorialPopupView : IObstacleTrailMinigamePopupView, IDisposable
    {
    }
}
