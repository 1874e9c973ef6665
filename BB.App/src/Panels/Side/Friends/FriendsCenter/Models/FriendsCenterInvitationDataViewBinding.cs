/*
 * Tells the invitation list which template view to build for each kind of row model, and registers
 * a factory that creates each view type. Most factories come straight from the injected views
 * factory. Element views pass through a wrapper that hands each new view the current Observer. The
 * more-friends view passes through a wrapper that gives it the invite reward captured from the
 * session. The binding pairs (model to view) and the factory registrations have to stay in step,
 * one factory per bound view type.
 */
using BB.App.Panels.Side.Friends.FriendsCenter.Views;
using BB.Features.Bsn.Shared.Models;
using BB.Features.Bsn.Shared.Views;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.UI.ModelView;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Models
{
    public class FriendsCenterInvitationDataViewBinding : DataViewBindingEx
    {
        private readonly InviteRewardInfo _inviteReward;
        private readonly IFriendsCenterViewsFactory _viewsFactory;

        public FriendsCenterInvitationDataViewBinding(GameSession session, IFriendsCenterViewsFactory viewsFactory)
        {
            _viewsFactory = viewsFactory;
            // The session's InviteReward reference is read once, here. Views created later use
            // this reference, not whatever the session holds at that time.
            _inviteReward = session.InviteReward;

            // Each model type maps to exactly one template view type. A new row kind needs both a
            // Bind entry and a matching RegisterViewFactory entry below.
            Bind<FriendsCenterInvitationElementDataModel, FriendsCenterInvitationElementTemplateView>();
            Bind<FriendsCenterInvitationSeparatorDataModel, FriendsCenterInvitationSeparatorTemplateView>();
            Bind<FriendsCenterInvitationHeaderDataModel, FriendsCenterInvitationHeaderTemplateView>();
            Bind<FriendsCenterMoreFriendsDataModel, FriendsCenterMoreFriendsTemplateView>();
            Bind<FriendsCenterNoRequestsDataModel, FriendsCenterNoRequestsTemplateView>();

            // Element views go through the local wrapper rather than the factory method directly,
            // so each new view gets the Observer.
            RegisterViewFactory<FriendsCenterInvitationElementTemplateView>(CreateFriendsCenterElementTemplateView);
            RegisterViewFactory(_viewsFactory.CreateFriendsCenterInvitationSeparatorTemplateView);
            RegisterViewFactory(_viewsFactory.CreateFriendsCenterInvitationHeaderTemplateView);
            RegisterViewFactory(FriendsCenterMoreFriendsTemplateViewFactory);
            RegisterViewFactory(_viewsFactory.CreateNoRequestsTemplateView);
        }

        /// <summary>
        /// Read each time an element view is created, not when the factory is registered. It must
        /// therefore be set before the list builds element views. Views created earlier keep
        /// whatever value was current at their creation.
        /// </summary>
        public IFriendsCenterInvitationElementTemplateViewObserver Observer { get; set; }

        private FriendsCenterInvitationElementTemplateView CreateFriendsCenterElementTemplateView()
        {
            var result = _viewsFactory.CreateFriendsCenterInvitationElementTemplateView();
            result.Observer = Observer;
            return result;
        }

        /// <summary>
        /// Reward info is applied only when the session had one when this binding was built.
        /// Otherwise the view is returned as the factory made it.
        /// </summary>
        private FriendsCenterMoreFriendsTemplateView FriendsCenterMoreFriendsTemplateViewFactory()
        {
            var result = _viewsFactory.CreateFriendsCenterMoreFriendsTemplateView();
            
            if(_inviteReward != null)
            {
                result.SetInviteRewardInfo(_inviteReward);
            }

            return result;
        }
    }
}
