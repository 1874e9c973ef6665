using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Views.Components;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// One friend row in the scrollable list, bound to a user model.
    /// </summary>
    public interface INewFriendsCenterFriendTemplateView : IScrollableListComponentElement, IDataView<FriendsCenterUserModel>
    {
        FriendsCenterUserModel Model { get; }
        ContainerNode TemplatePlaceholder { get; }
        Vector2D JoinTooltipPosition { get; }
        /// <summary>
        /// The column index lets the tooltip choose its direction, for example against the config's
        /// right-direction column.
        /// </summary>
        void ShowJoinTooltip(INewFriendsCenterJoinTooltip tooltip, int column);
    }
}
