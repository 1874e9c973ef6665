using BB.Bingo.RoomBasis.Bff.Modes;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundMode.Views
{
    /// <summary>
    /// The pre-round mode selector animation of the trail.
    /// </summary>
    internal interface IObstacleTrailPreRoundChangeModeAnimationView : IPreRoundChangeModeAnimationView
    {
    }
}
