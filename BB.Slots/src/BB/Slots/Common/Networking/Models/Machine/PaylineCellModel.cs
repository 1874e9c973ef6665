/*
 * Links one payline position, by group and order, to a cell identified by cell group and order.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class PaylineCellModel
    {
        public int GroupId;
        public int OrderId;
        public int CellGroupId;
        public int CellOrderId;
    }
}
