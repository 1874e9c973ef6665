/*
 * Builds each team chat view from a UI asset. Every method asks the path resolver for one asset
 * path and passes it to the UI factory's generic Create with the matching view type. The resolver
 * and factory are injected once and shared by all methods, and no other state is kept, so the
 * methods can be called in any order. Each parameterless method fits the Func<TViewType> shape
 * that TeamChatDataBinding.AddBind takes.
 */
using BB.Assets;
using BB.Features.Teams.Chat.Views;

namespace BB.Features.Teams.Chat
{
    internal class TeamChatViewFactory : ITeamChatViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ITeamChatPathResolver _teamChatPathResolver;

        public TeamChatViewFactory(IUiFactory uiFactory, ITeamChatPathResolver teamChatPathResolver)
        {
            _uiFactory = uiFactory;
            _teamChatPathResolver = teamChatPathResolver;
        }

        public ITeamChatView CreateChatView()
        {
            // The chat panel itself is created through its ITeamChatView interface, while the
            // list-item methods below return concrete view classes.
            return _uiFactory.Create<ITeamChatView>(_teamChatPathResolver.ResolveTeamChatPath());
        }
        public TeamChatSentMessageTemplateView CreateTeamChatSentMessageTemplateView()
        {
            return _uiFactory.Create<TeamChatSentMessageTemplateView>(_teamChatPathResolver.ResolveSentMessageTemplatePath());
        }

        public TeamChatReceivedMessageTemplateView CreateTeamChatReceivedMessageTemplateView()
        {
            return _uiFactory.Create<TeamChatReceivedMessageTemplateView>(_teamChatPathResolver.ResolveReceivedMessageTemplatePath());
        }
        
        public TeamChatMessageIsNotSentView CreateTeamChatMessageIsNotSentView()
        {
            return _uiFactory.Create<TeamChatMessageIsNotSentView>(_teamChatPathResolver.ResolveNotSentTextItemTemplatePath());
        }
        
        /// <summary>
        /// The system message path yields the member-action view; the new-messages view has its own
        /// path in CreateNewMessageView.
        /// </summary>
        public TeamChatSystemMessageMemberActionView CreateTeamChatSystemMessageView()
        {
            return _uiFactory.Create<TeamChatSystemMessageMemberActionView>(_teamChatPathResolver.ResolveSystemMessagePath());
        }
        
        public TeamChatWelcomeMessageView CreateTeamChatWelcomeMessageView()
        {
            return _uiFactory.Create<TeamChatWelcomeMessageView>(_teamChatPathResolver.ResolveWelcomeMessageTemplatePath());
        }
        public TeamChatSystemMessageNewView CreateNewMessageView()
        {
            return _uiFactory.Create<TeamChatSystemMessageNewView>(_teamChatPathResolver.ResolveNewMessagePath());
        }
        
        public TeamGiftRequestMessageView CreateTeamChatGiftRequestMessageView()
        {
            return _uiFactory.Create<TeamGiftRequestMessageView>(_teamChatPathResolver.ResolveGiftRequestMessagePath());
        }
    }
}
