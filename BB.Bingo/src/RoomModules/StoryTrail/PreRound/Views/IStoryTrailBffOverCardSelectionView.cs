/*
 * Pre-round overlay contract: step fly items forward or back by mode index, and lay out modes up
 * to a maximum index.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.PreRound.Views
{
    internal interface IStoryTrailBffOverCardSelectionView : IContentView, IDisposableOwner
    {
        void ShowNextFlyItem(int modeIndex);

        void ShowPreviousFlyItem(int modeIndex);

        void SetModesLayout(int maxModeIndex);
    }
}
