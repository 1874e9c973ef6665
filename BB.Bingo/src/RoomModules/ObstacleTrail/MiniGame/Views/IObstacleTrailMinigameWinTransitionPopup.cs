using System;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    /// <summary>
    /// Popup shown between tiers after a tier is won, closed by its next button.
    /// </summary>
    internal interface IObstacleTrailMinigameWinTransitionPopup : IObstacleTrailMinigamePopupView, IDisposable
    {
    }
}
