using BB.Assets;
using BB.Features.Bsn.Shared.Views;
using Monosyne;

namespace BB.Features.Bsn.Nfc.Views
{
    using BB.Features.Views.Components;
    using ContentSystem.Scenes;
    using Core;

    /// <summary>
    /// Popup that lists incoming friend requests; it returns a Unit result.
    /// </summary>
    public interface INewFriendsCenterRequestsView : IContentViewWithResult<Monosyne.Unit>
    {
        IFriendsCenterRequestsTableComponent RequestComponent { get; }
        INewFriendsCenterPopupNavigationComponent NavigationComponent { get; }

        /// <summary>
        /// Played when a request row collapses after it is handled.
        /// </summary>
        void PlayRequestCollapsedSound();
    }
}
