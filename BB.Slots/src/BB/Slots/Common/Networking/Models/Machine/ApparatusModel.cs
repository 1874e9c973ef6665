/*
 * Groups one apparatus's reels, cell groups and payline groups with its info, and IsValid reports
 * whether all five parts are present and non-empty.
 */
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class ApparatusModel
    {
        public int[] ReelIds { get; set; }
        public int[] ActiveReelIds { get; set; }
        public ApparatusInfoModel Info { get; set; }
        public CellGroupModel[] CellGroups { get; set; }
        public PaylineGroupModel[] PaylineGroups { get; set; }

        /// <summary>
        /// MachineModel.IsModelValid needs this to be true for every apparatus, so an empty
        /// ActiveReelIds alone makes the whole machine invalid.
        /// </summary>
        public bool IsValid => !ActiveReelIds.IsNullOrEmpty() && Info != null && !CellGroups.IsNullOrEmpty() && !PaylineGroups.IsNullOrEmpty() && !ReelIds.IsNullOrEmpty();
    }
}
