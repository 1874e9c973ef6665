/*
 * Common base for sticker slots, real or empty, giving each a position Index; only subclasses can
 * construct it.
 */
namespace BB.Features.Albums.Common.Models
{
    public abstract class StickerViewModelBase
    {
        #region Constructors

        protected StickerViewModelBase()
        {
        }

        #endregion

        #region Fields

        public int Index;

        #endregion
    }
}
