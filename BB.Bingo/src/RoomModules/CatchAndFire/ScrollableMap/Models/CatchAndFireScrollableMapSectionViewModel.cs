/*
 * Per-section data for a map table cell. Only the first section the map component creates is
 * marked as the start.
 */
namespace BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Models
{
    internal class CatchAndFireScrollableMapSectionViewModel
    {
        #region Members

        public readonly bool  IsStart;
        
        #endregion
        
        #region Constructors
        
        public CatchAndFireScrollableMapSectionViewModel(bool isStart)
        {
            IsStart = isStart;
        }

        #endregion
    }
}
