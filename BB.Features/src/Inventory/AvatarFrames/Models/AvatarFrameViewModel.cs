/*
 * Holds the display state for one avatar frame cell. The constants describe a grid page of two
 * rows by four columns.
 */
namespace BB.Features.Inventory.AvatarFrames.Models
{
    public class AvatarFrameViewModel : InventoryViewModelBase
    {
        public const int TableRows = 2;
        public const int TableColumns = 4;

        public bool IsAvailable;
        public bool IsActive;
    }
}
