#nullable enable
using BB.Features.Bsn.Shared.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Bsn.Shared.Views
{
    public interface IFriendsCenterMoreFriendsTemplateView : IDataView<FriendsCenterMoreFriendsDataModel>, IScrollItem
    {
        void AnimateCopyLink();
    }
}
