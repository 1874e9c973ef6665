using BB.Assets;
using BB.Features.Bsn.Nfc.Models;
using BB.UI.ModelView;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// The social network button row of the friends list (connect or sync), reporting its clicks to
    /// an observer.
    /// </summary>
    public interface INewFriendsCenterSocialButtonTemplateView : IContentView, IDataView<SocialButtonModel>
    {
        void SetObserver(INewFriendsCenterSocialButtonTemplateViewObserver observer);
    }
}
