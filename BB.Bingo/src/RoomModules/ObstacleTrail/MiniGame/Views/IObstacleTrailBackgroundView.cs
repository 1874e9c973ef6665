using BB.Assets;
using Monosyne.MVC;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    /// <summary>
    /// One background section of the trail, made by the views factory for the scrollable background.
    /// </summary>
    internal interface IObstacleTrailBackgroundView : IContentView, IScrollItem
    {
    }
}
