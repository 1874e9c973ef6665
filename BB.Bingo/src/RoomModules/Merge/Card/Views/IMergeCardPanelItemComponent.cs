/*
 * Declares one panel item: setup by count and type index, and merged icon toggles.
 */
namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal interface IMergeCardPanelItemComponent
    {
        void SetupItem(int itemCount, int typeIndex);
        
        void ShowMergedIcon();
        
        void HideMergedIcons();
    }
}
