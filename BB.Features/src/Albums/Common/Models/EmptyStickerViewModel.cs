/*
 * A single shared placeholder sticker, Default; the private constructor makes it the only instance
 * of this type, so every empty slot refers to the same object.
 */
namespace BB.Features.Albums.Common.Models
{
    public class EmptyStickerViewModel : StickerViewModelBase
    {
        #region Constructors

        private EmptyStickerViewModel()
        {
        }

        #endregion

        #region Static Area

        internal static readonly EmptyStickerViewModel Default = new EmptyStickerViewModel();

        #endregion
    }
}
