/*
 * Declares three tile display calls: normal, daubed with a validity flag, and light.
 */
namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal interface IMergeCardTileComponent
    {
        void SetNormalTileState();
        
        void SetDaubedTileState(bool isValid);
        
        void ShowLightTile();
    }
}
