/*
 * Pre-round tool entry whose only member sets an integer tool amount.
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal interface IObstacleTrailPreRoundMaximizedToolComponent
    {
        void SetToolsAmount(int value);
    }
}
