using System;
using BB.Assets;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Banner shown inside the friends center; a click is raised as OnBannerClicked.
    /// </summary>
    public interface INewFriendsCenterDefaultBannerView : IContentView
    {
        event Action OnBannerClicked;
        /// <summary>
        /// Amount displayed on the banner, held as a long.
        /// </summary>
        void SetAmount(long value);
    }
}
