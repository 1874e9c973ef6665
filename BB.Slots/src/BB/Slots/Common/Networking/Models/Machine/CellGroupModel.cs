/*
 * Joins a cell group's reel-level info with its cells; ApparatusModel requires at least one group.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class CellGroupModel
    {
        public CellInfoModel Info;
        public CellModel[] Cells;
    }
}
