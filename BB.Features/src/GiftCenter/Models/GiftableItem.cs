/*
 * Plain data for an item that can be gifted, with no behavior of its own.
 */
using BB.Features.Models.Collections;
using BB.Features.Rewards;

namespace BB.Features.GiftCenter.Models
{
    public class GiftableItem
    {
        public int Id;
        
        public string Name;

        public CollectionGiftType GiftType;
        
        /// <summary>
        /// SocialMessageFactory uses these as the social message text for album sticker and chef
        /// ingredient gifts.
        /// </summary>
        public string Title;
        public string Message;
        
        public CollectedItemViewFactoryOptions Options;
    }
}
