using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Loading bar view embedded in the friends center.
    /// </summary>
    public interface INewFriendsCenterLoadingBarView : IContentView
    {
        ILoadingBarComponent LoadingBarComponent { get; }
    }
}
