/*
 * Fly item for the bingo animation: a mod fly animation view whose look is set by mode index.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views
{
    internal interface IStoryTrailBingoAnimationFlyItemView : IContentView, IDisposableOwner, IModFlyAnimView
    {
        void SetMode(int modeIndex);
    }
}
