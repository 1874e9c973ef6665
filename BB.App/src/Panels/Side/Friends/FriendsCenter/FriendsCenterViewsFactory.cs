/*
 * Builds the Friends Center views, one method per view type. Each method asks the path provider
 * for that view's asset path and passes it, with the flag true, to the UI factory's generic Create
 * call. The result comes back typed as the interface or template class the caller needs. The
 * factory keeps no state beyond the two injected services, so its methods can be called in any
 * order and any number of times.
 */
using BB.App.Panels.Side.Friends.FriendsCenter.Views;
using BB.Assets;
using BB.Features.Bsn.Shared.Views;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    /// <summary>
    /// Controllers such as MitzyDialogController get their views through this class's interface
    /// instead of calling the UI factory themselves, so every asset path lookup stays in the path
    /// provider.
    /// </summary>
    public class FriendsCenterViewsFactory : IFriendsCenterViewsFactory
    {
        private readonly IFriendsCenterPathProvider _friendsCenterPathProvider;
        private readonly IUiFactory _uiFactory;

        public FriendsCenterViewsFactory(IFriendsCenterPathProvider friendsCenterPathProvider, IUiFactory uiFactory)
        {
            _friendsCenterPathProvider = friendsCenterPathProvider;
            _uiFactory = uiFactory;
        }

        public IFriendsCenterView CreateFriendsCenterView()
        {
            return _uiFactory.Create<IFriendsCenterView>(_friendsCenterPathProvider.GetPanelPath(), true);
        }

        /// <summary>
        /// This method and the template methods below return concrete template view classes rather
        /// than interfaces, so callers get each class's own members directly.
        /// </summary>
        public FriendsCenterListTemplateView CreateFriendListItemView()
        {
            return _uiFactory.Create<FriendsCenterListTemplateView>(_friendsCenterPathProvider.GetFriendsListItemPath(), true);
        }

        public IFriendDialogView CreateFriendDialogView()
        {
            return _uiFactory.Create<IFriendDialogView>(_friendsCenterPathProvider.GetFriendDialogViewPath(), true);
        }

        public IMitzyDialogView CreateMitzyDialogView()
        {
            return _uiFactory.Create<IMitzyDialogView>(_friendsCenterPathProvider.GetMitzyDialogViewPath(), true);
        }

        public FriendsCenterInvitationElementTemplateView CreateFriendsCenterInvitationElementTemplateView() {
            return _uiFactory.Create<FriendsCenterInvitationElementTemplateView>(_friendsCenterPathProvider.GetFriendsInvitationElementPath(), true);
        }

        public FriendsCenterInvitationSeparatorTemplateView CreateFriendsCenterInvitationSeparatorTemplateView() {
            return _uiFactory.Create<FriendsCenterInvitationSeparatorTemplateView>(_friendsCenterPathProvider.GetFriendsInvitationSeparatorPath(), true);
        }

        public FriendsCenterInvitationHeaderTemplateView CreateFriendsCenterInvitationHeaderTemplateView() {
            return _uiFactory.Create<FriendsCenterInvitationHeaderTemplateView>(_friendsCenterPathProvider.GetFriendsInvitationHeaderPath(), true);
        }

        public FriendsCenterMoreFriendsTemplateView CreateFriendsCenterMoreFriendsTemplateView() {
            return _uiFactory.Create<FriendsCenterMoreFriendsTemplateView>(_friendsCenterPathProvider.GetMoreFriendsPath(), true);
        }

        public FriendsCenterNoRequestsTemplateView CreateNoRequestsTemplateView() {
            return _uiFactory.Create<FriendsCenterNoRequestsTemplateView>(_friendsCenterPathProvider.GetNoRequestsPath(), true);
        }
    }
}
