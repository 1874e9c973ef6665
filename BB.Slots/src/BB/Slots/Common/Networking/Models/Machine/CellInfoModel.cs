/*
 * Ties a cell group to its reel and gives its spin direction and a reverse-spin flag.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class CellInfoModel
    {
        public int ReelId;
        public int CellGroupId;
        public int SpinDirection;
        public bool HasReverseSpin;
    }
}
