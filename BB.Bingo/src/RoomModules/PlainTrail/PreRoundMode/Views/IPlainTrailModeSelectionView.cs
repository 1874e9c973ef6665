using BB.Bingo.RoomBasis.Bff.Modes;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundMode.Views
{
    /// <summary>
    /// The pre-round mode switch animation of the trail.
    /// </summary>
    internal interface IPlainTrailModeSelectionView : IPreRoundChangeModeAnimationView
    {
    }
}
