/*
 * Groups payline cells under a group id; ApparatusModel requires at least one group.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class PaylineGroupModel
    {
        public int GroupId;
        public PaylineCellModel[] Paylines;
    }
}
