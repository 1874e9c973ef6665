/*
 * A map page that also holds an obstacle view, assigned through SetObstacleView and read back
 * through ObstacleView.
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailMapPartWithObstacleView : IObstacleTrailMapPartView
    {
        IObstacleTrailObstacleView ObstacleView { get; }
        void SetObstacleView(IObstacleTrailObstacleView view);
    }
}
