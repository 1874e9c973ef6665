/*
 * Pairs a cell group's reel info with the cells it contains.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class CellGroupDto
    {
        public CellInfoDto info;
        public CellDto[] cells;
    }
}
