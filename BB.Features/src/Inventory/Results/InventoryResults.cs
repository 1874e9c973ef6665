/*
 * Result types returned by inventory controllers: a base carrying the chosen privacy, dauber,
 * dauber color, avatar frame and flag, and two variants that add an album id or a chef id to open.
 */
using BB.Features.Albums;
using BB.Features.User.Models;

namespace BB.Features.Inventory.Results
{
    public class InventoryControllerResult
    {
        public Privacy Privacy;
        public int DauberId;
        public int DauberColorId;
        public int AvatarFrameId;
        public string Flag;
    }
    
    public class OpenAlbumInventoryControllerResult : InventoryControllerResult
    {
        public readonly AlbumId AlbumId;

        /// <summary>
        /// Copies every base field from the given result; a field added to
        /// InventoryControllerResult must also be copied here and in the chef variant.
        /// </summary>
        public OpenAlbumInventoryControllerResult(InventoryControllerResult result, AlbumId albumId)
        {
            Privacy = result.Privacy;
            DauberId = result.DauberId;
            DauberColorId = result.DauberColorId;
            AvatarFrameId = result.AvatarFrameId;
            Flag = result.Flag;
            AlbumId = albumId;
        }
    }

    public class OpenChefInventoryControllerResult : InventoryControllerResult
    {
        public readonly int ChefId;
        
        public OpenChefInventoryControllerResult(InventoryControllerResult result, int chefId)
        {
            Privacy = result.Privacy;
            DauberId = result.DauberId;
            DauberColorId = result.DauberColorId;
            AvatarFrameId = result.AvatarFrameId;
            Flag = result.Flag;
            ChefId = chefId;
        }
    }
}
