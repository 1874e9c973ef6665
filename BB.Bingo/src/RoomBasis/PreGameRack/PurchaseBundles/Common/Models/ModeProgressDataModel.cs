/*
 * Paging state for mode progress; PageCount is always the length of ModesIds and throws when that
 * array is null.
 */
using BB.Bingo.RoomBasis.Bff.Common.Models;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models
{
    public class ModeProgressDataModel
    {
        public int SelectedPageIndex;
        public ModeAvailabilityStatus[] ModesStates;
        public int[] ModesIds;
        public int PageCount => ModesIds.Length;
    }
}
