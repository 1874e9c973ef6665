/*
 * Display data for a real sticker, as opposed to the shared empty placeholder built on the same
 * base. It counts as enabled only when at least one copy is owned, and its title defaults to the
 * name.
 */
namespace BB.Features.Albums.Common.Models
{
    public class StickerViewModel : StickerViewModelBase
    {
        #region Fields

        public int Id;
        public int AlbumId;
        public int SetId;
        public string Name;
        public int Rarity;
        public bool IsTradable;
        public bool IsGiftable;
        public long Amount;
        public bool IsNew;
        public string Description;
        public int StickerIndex;

        #endregion

        #region Properties

        public bool Enabled => Amount > 0;

        public virtual string Title => Name;

        #endregion
    }
}
