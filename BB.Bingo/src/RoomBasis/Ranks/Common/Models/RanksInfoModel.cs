/*
 * Read-only flag telling whether the rank list starts collapsed; the ranks converter builds it
 * from server data.
 */
namespace BB.Bingo.RoomBasis.Ranks.Common.Models
{
    internal class RanksInfoModel
    {
        public readonly bool IsRankListCollapsed;
        
        public RanksInfoModel(bool isRankListCollapsed)
        {
            IsRankListCollapsed = isRankListCollapsed;
        }
    }
}
