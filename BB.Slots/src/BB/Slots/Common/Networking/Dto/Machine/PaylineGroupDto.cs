/*
 * Maps compact one-letter payline cell fields from JSON to read-only long-name aliases, and
 * derives a payline group's id from its first cell.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PaylineCellDto
    {
        public int g;
        public int groupId => g;
        public int cg;
        public int cellGroupId => cg;
        public int co;
        public int cellOrderId => co;
        public int o;
        public int orderId => o;
    }
    
    public class PaylineGroupDto
    {
        public PaylineCellDto[] paylines;
        /// <summary>
        /// Returns 0 when paylines is null or empty, otherwise the first cell's g; for example,
        /// cells with g = 3 give 3, and later cells are not consulted.
        /// </summary>
        public int groupId => paylines == null || paylines.Length == 0 ? 0 : paylines[0].groupId;
    }
}
