/*
 * Over-card selection view. It lays out modes up to a maximum index and shows the next or previous
 * fly item for a mode.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal interface IWomenSoccerBffOverCardSelectionView : IContentView
    {
        void ShowNextFlyItem(int modeIndex);
        void ShowPreviousFlyItem(int modeIndex);
        void SetModesLayout(int modeMaxIndex);
    }
}
