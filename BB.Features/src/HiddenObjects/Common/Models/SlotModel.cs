/*
 * One slot in a round's item list: the item id to find, a description, and whether an icon is
 * shown for it.
 */
namespace BB.Features.HiddenObjects.Common.Models
{
    internal class SlotModel
    {
        public readonly int ItemId;
        public readonly string Description;
        public readonly bool ShowIcon;

        public SlotModel(int itemId, string description, bool showIcon)
        {
            ItemId = itemId;
            Description = description;
            ShowIcon = showIcon;
        }
    }
}
