/*
 * Builds the friends center views: each method asks the path provider for an asset path and hands
 * it to the UI factory, which returns the created view typed as the requested interface or class.
 * A few methods do more than create. The main center view gets a promotional banner filled with
 * the session's invite reward and a scrollable list component that receives this factory. The
 * friend info dialog is configured with a confirmation tooltip type. The join-to-friend tooltip
 * alone is loaded asynchronously through the create-resource command, and its result can report
 * failure or be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Communication;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Bsn.Shared.Views;
using Core;

namespace BB.Features.Bsn.Nfc
{
    internal class NewFriendsCenterViewsFactory : INewFriendsCenterViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly INewFriendsCenterPathProvider _pathProvider;
        private readonly GameSession _session;
        /// <summary>
        /// Its IsNfcPlayingFriendsEnabled flag is passed into the scrollable list of the main view
        /// when that view is built.
        /// </summary>
        private readonly IBingoSocialNetworkSettings _settings;
        /// <summary>
        /// Used only for the join-to-friend tooltip, which returns an OperationResult in a Task
        /// rather than a view created on the spot.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;


        public NewFriendsCenterViewsFactory(IUiFactory uiFactory, INewFriendsCenterPathProvider pathProvider, GameSession session,
            ICreateResourceCommand createResourceCommand, IBingoSocialNetworkSettings settings)
        {
            _uiFactory = uiFactory;
            _pathProvider = pathProvider;
            _session = session;
            _createResourceCommand = createResourceCommand;
            _settings = settings;
        }

        /// <summary>
        /// Every plain Create call in this class passes true as the second argument to the UI
        /// factory; only the path and the requested type differ between them.
        /// </summary>
        public INewFriendsCenterAddFriendsView CreateAddFriendsView()
        {
            return _uiFactory.Create<INewFriendsCenterAddFriendsView>(_pathProvider.GetAddFriendsViewPath(), true);
        }

        public INewFriendsCenterRallyFriendsPopup CreateRallyPopup()
        {
            return _uiFactory.Create<INewFriendsCenterRallyFriendsPopup>(_pathProvider.GetNfcRallyFriendsPopupPath(), true);
        }

        public NewFriendsCenterRallyFriendTemplateView CreateRallyTemplateView()
        {
            return _uiFactory.Create<NewFriendsCenterRallyFriendTemplateView>(_pathProvider.GetNfcRallyFriendTemplateViewPath(), true);
        }

        public INewFriendsCenterLoadingBarView CreateLoadingBarView()
        {
            return _uiFactory.Create<INewFriendsCenterLoadingBarView>(_pathProvider.GetNewFriendsCenterLoadingBarViewPath(), true);
        }

        public IRallyInfoTooltip CreateRallyInfoTooltip()
        {
            return _uiFactory.Create<IRallyInfoTooltip>(_pathProvider.GetRallyInfoTooltipPath(), true);
        }

        public NewFriendsCenterInvitationElementTemplateView CreateNewFriendsCenterInvitationElementTemplateView()
        {
            return _uiFactory.Create<NewFriendsCenterInvitationElementTemplateView>(_pathProvider.GetFriendsInvitationElementPath(), true);
        }

        public FriendsCenterInvitationSeparatorTemplateView CreateFriendsCenterInvitationSeparatorTemplateView()
        {
            return _uiFactory.Create<FriendsCenterInvitationSeparatorTemplateView>(_pathProvider.GetFriendsInvitationSeparatorPath(), true);
        }

        public FriendsCenterInvitationHeaderTemplateView CreateFriendsCenterInvitationHeaderTemplateView()
        {
            return _uiFactory.Create<FriendsCenterInvitationHeaderTemplateView>(_pathProvider.GetFriendsInvitationHeaderPath(), true);
        }

        public INewFriendsCenterJoinTooltip CreateNewFriendsCenterJoinTooltip()
        {
            return _uiFactory.Create<INewFriendsCenterJoinTooltip>(_pathProvider.GetNewFriendsCenterJoinTooltipPath(), true);
        }

        public FriendsCenterMoreFriendsTemplateView CreateFriendsCenterMoreFriendsTemplateView()
        {
            return _uiFactory.Create<FriendsCenterMoreFriendsTemplateView>(_pathProvider.GetMoreFriendsPath(), true);
        }

        public FriendsCenterNoRequestsTemplateView CreateNoRequestsTemplateView()
        {
            return _uiFactory.Create<FriendsCenterNoRequestsTemplateView>(_pathProvider.GetNoRequestsPath(), true);
        }

        public INewFriendsCenterView CreateNewFriendsCenterView()
        {
            // The banner is built first and its amount set from
            // GameSession.InviteReward.CreditsAmount. It is attached only after the list component
            // exists, so the view receives a banner that is already filled in.
            var banner = _uiFactory.Create<INewFriendsCenterDefaultBannerView>(_pathProvider.GetNewFriendsCenterDefaultBannerViewPath(), true);
            banner.SetAmount(_session.InviteReward.CreditsAmount);
            var view = _uiFactory.Create<INewFriendsCenterView>(_pathProvider.GetNewFriendsCenterViewPath(), true);
            // Passes this factory itself as the first argument, together with the playing friends
            // flag from settings.
            view.CreateScrollableListComponent(this, _settings.IsNfcPlayingFriendsEnabled);
            view.AddBanner(banner);
            return view;
        }

        public NewFriendsCenterFriendTemplateView CreateNewFriendsCenterFriendTemplateView()
        {
            return _uiFactory.Create<NewFriendsCenterFriendTemplateView>(_pathProvider.GetNewFriendsCenterFriendTemplateView(), true);
        }

        public NewFriendsCenterSocialButtonTemplateView CreateSocialButtonTemplateView()
        {
            return _uiFactory.Create<NewFriendsCenterSocialButtonTemplateView>(_pathProvider.GetSocialButtonTemplateViewPath(), true);
        }

        public INfcFriendNotInCityPopup CreateNfcFriendNotInCityPopup()
        {
            return _uiFactory.Create<INfcFriendNotInCityPopup>(_pathProvider.GetNfcFriendNotInCityPopup(), true);
        }

        public Task<OperationResult<INewFriendsCenterJoinFriendTooltip>> CreateJoinToFriendsTooltipAsync(CancellationToken token)
        {
            // Unlike the other methods, this goes through the create-resource command with
            // DownloadSettings.Default. The returned Task carries an OperationResult, and the
            // token lets a caller cancel the load.
            return _createResourceCommand.ExecuteAsync<INewFriendsCenterJoinFriendTooltip>(_pathProvider.GetJoinToFriendTooltipPath(), DownloadSettings.Default, token);
        }

        public INewFriendsCenterRequestsView CreateNewFriendsCenterRequestsView()
        {
            return _uiFactory.Create<INewFriendsCenterRequestsView>(_pathProvider.GetNewFriendsCenterRequestsViewPath(), true);
        }

        public INewFriendsCenterFriendDialogView CreateFriendInfoDialogView(NewFriendCenterFriendDialogConfirmationType confirmationTooltipType)
        {
            // The dialog is returned already configured: SetupConfirmationTooltip runs with the
            // caller's confirmation type before the view is handed back.
            var dialog = _uiFactory.Create<INewFriendsCenterFriendDialogView>(_pathProvider.GetFriendInfoDialogPath(), true);
            dialog.SetupConfirmationTooltip(confirmationTooltipType);
            return dialog;
        }

        /// <summary>
        /// In NewFriendsCenterPathProvider both Mitzy paths sit under the main bundle, not the
        /// tutorial bundle.
        /// </summary>
        public IMiztyTooltipView CreateMitzyTooltipView()
        {
            return _uiFactory.Create<IMiztyTooltipView>(_pathProvider.GetMitzyTooltipViewPath(), true);
        }

        public IMiztyTooltipContentView CreateMitzyTooltipContentView()
        {
            return _uiFactory.Create<IMiztyTooltipContentView>(_pathProvider.GetMitzyTooltipContentViewPath(), true);
        }
    }
}
