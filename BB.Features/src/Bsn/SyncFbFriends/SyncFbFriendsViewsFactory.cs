/*
 * Builds the friend-sync popup view, choosing between two layouts by a settings flag. When the new
 * friends center feature is enabled it creates NewFriendCenterSyncFbFriendsPopup from its own
 * path; otherwise it creates SyncFbFriendsPopup from the standard path.
 */
using BB.Assets;
using BB.Features.Bsn.SyncFbFriends.Infrastructure;
using BB.Features.Bsn.SyncFbFriends.Views;

namespace BB.Features.Bsn.SyncFbFriends
{
    public class SyncFbFriendsViewsFactory : ISyncFbFriendsViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ISyncFbFriendsPathProvider _pathProvider;
        private readonly IBingoSocialNetworkSettings _settings;

        public SyncFbFriendsViewsFactory(IUiFactory uiFactory, ISyncFbFriendsPathProvider pathProvider, IBingoSocialNetworkSettings settings)
        {
            _uiFactory = uiFactory;
            _pathProvider = pathProvider;
            _settings = settings;
        }

        public ISyncFbFriendsPopup CreateSyncFbFriendsPopup()
        {
            ISyncFbFriendsPopup view;

            // The flag is read on every call, so a popup created after the setting changes uses
            // the other layout.
            if (_settings.IsNewFriendsCenterFeatureEnabled)
            {
                view = _uiFactory.Create<NewFriendCenterSyncFbFriendsPopup>(_pathProvider.GetNfcSyncFriendsPopupPath(), true);
            }
            else
            {
                view = _uiFactory.Create<SyncFbFriendsPopup>(_pathProvider.GetSyncFriendsPopupPath(), true);
            }
            return view;
        }
    }
}
