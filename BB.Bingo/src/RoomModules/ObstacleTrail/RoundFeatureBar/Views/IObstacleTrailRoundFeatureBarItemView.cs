/*
 * Extends the shared mod fly-animation view with a mode chosen by integer index.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
namespace BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views {
    internal interface IObstacleTrailRoundFeatureBarItemView : IModFlyAnimView {
        void SetupMode(int modeIndex);
    }
}
