using BB.Assets;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.CollectionPass.ExpiredPopup.Popup
{
    /// <summary>
    /// Popup telling that the collection pass has expired.
    /// </summary>
    public interface ICollectionPassExpiredPopup : IContentViewWithResult<Unit>, IShowablePopup, IHidablePopup
    {
    }
}
