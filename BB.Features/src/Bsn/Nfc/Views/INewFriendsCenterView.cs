using BB.Assets;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Views.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using INewFriendsCenterLoadingBarView = BB.Features.Bsn.Nfc.Views.INewFriendsCenterLoadingBarView;

namespace BB.Features.Bsn.Nfc.Views
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Models;
    using Core;
    using Index = Monosyne.MVC.Index;

    /// <summary>
    /// Main friends center view: friend list, search, tabs and the request indicator.
    /// </summary>
    public interface INewFriendsCenterView : IContentViewWithResult<Monosyne.Unit>
    {
        /// <summary>
        /// The Index marks the position of the row that raised the click.
        /// </summary>
        event Action<FriendsCenterUserModel, INewFriendsCenterFriendTemplateView, Index> JoinButtonClicked;
        event Action<FriendsCenterUserModel, INewFriendsCenterFriendTemplateView> AvatarButtonClicked;
        event Action<SocialButtonModel, INewFriendsCenterSocialButtonTemplateView> ConnectButtonClicked;
        event Action<SocialButtonModel, INewFriendsCenterSocialButtonTemplateView> SyncButtonClicked;
        event Action AddFriendButtonClicked;
        event Action RequestsButtonClicked;
        event Action RallyButtonClicked;
        event Action MitzyButtonClicked;
        event Action Appeared;
        ISearchComponent SearchComponent { get; }
        IScrollableListComponent ScrollableListComponent { get; }
        /// <summary>
        /// Tells callers whether tooltip placement has to be mirrored.
        /// </summary>
        bool IsInvertNeeded { get; }
        ContainerNode CanvasForTooltip { get; }
        ContainerNode CanvasForMitzyTooltip { get; }
        INewFriendsCenterLoadingBarView LoadingBarView { get; }

        /// <summary>
        /// The tab buttons stay disabled until the returned handle is disposed.
        /// </summary>
        IDisposable DisableTabsButtons();

        void SetNoFriendsNotification();
        void SetEmptyNotification();
        void SetRequestsIndicationVisibility(bool visible);
        void SetRequestsIndicationCount(int invitationCount);
        /// <summary>
        /// Runs until the token is cancelled; StopRequestsIndicationAnimation ends it directly.
        /// </summary>
        Task RunRequestsIndicationAnimationAsync(CancellationToken token);
        void StopRequestsIndicationAnimation();
        void SetNoResultsNotification();
        void HideRallyButton();
        /// <summary>
        /// The button stays locked until the returned handle is disposed.
        /// </summary>
        IDisposable LockMitzyButton();

        void AddBanner(INewFriendsCenterDefaultBannerView bannerView);
        /// <summary>
        /// Returns false when no row is currently bound to that user model.
        /// </summary>
        bool TryGetFriendTemplateView(FriendsCenterUserModel userModel, out INewFriendsCenterFriendTemplateView template);
        void SetDataBinding(NewFriendsCenterDataModel model);
        /// <summary>
        /// Has to run before ScrollableListComponent is used; dynamic rows let row heights differ.
        /// </summary>
        void CreateScrollableListComponent(INewFriendsCenterViewsFactory newFriendsCenterViewsFactory, bool hasDynamicSizeRows);
    }
}
