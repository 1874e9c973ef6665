/*
 * Builds each chat screen element by asking the UI factory to create it from an asset path. Each
 * element type has its own create method. The factory holds no logic of its own for choosing
 * variants. The injected paths provider supplies every path, so the choice of provider decides
 * which asset set all elements come from.
 */
using BB.Features.Chat.Emoticons.Views;
using BB.Features.Chat.Messages.Views;
using BB.Features.Chat.Moderation.Views;
using BB.Features.Chat.Settings.Views;
using BB.Assets;

namespace BB.Features.Chat.Views
{
    internal class ChatViewsFactory : IChatViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChatPathsProvider _pathsProvider;

        /// <summary>
        /// Both dependencies are stored as given and used on every create call.
        /// </summary>
        public ChatViewsFactory(IUiFactory uiFactory, IChatPathsProvider pathsProvider)
        {
            _uiFactory = uiFactory;
            _pathsProvider = pathsProvider;
        }

        /// <summary>
        /// Each create method follows one pattern: fetch the matching path from the provider, then
        /// pass it with true to IUiFactory.Create for the requested type. A new element needs a
        /// path method on the provider interface and a method here.
        /// </summary>
        public IChatView CreateChatView()
        {
            return _uiFactory.Create<IChatView>(_pathsProvider.GetChatViewPath(), true);
        }

        public IEmoticonsPanelView CreateEmoticonsPanelView()
        {
            return _uiFactory.Create<IEmoticonsPanelView>(_pathsProvider.GetEmoticonsPanelViewPath(), true);
        }

        public EmoticonsPlaceholder CreateEmoticonsPlaceholder()
        {
            return _uiFactory.Create<EmoticonsPlaceholder>(_pathsProvider.GetEmoticonsPlaceholderPath(), true);
        }

        public EmoticonTooltip CreateEmoticonTooltip()
        {
            return _uiFactory.Create<EmoticonTooltip>(_pathsProvider.GetEmoticonTooltipPath(), true);
        }

        public IMessagesPanelView CreateMessagesPanelView()
        {
            return _uiFactory.Create<IMessagesPanelView>(_pathsProvider.GetMessagesPanelViewPath(), true);
        }

        public UserMedals CreateUserMedals()
        {
            return _uiFactory.Create<UserMedals>(_pathsProvider.GetUserMedalsPath(), true);
        }

        public MessageMenu CreateMessageMenu()
        {
            return _uiFactory.Create<MessageMenu>(_pathsProvider.GetMessageMenuPath(), true);
        }

        public IChatSettingsView CreateChatSettingsView()
        {
            return _uiFactory.Create<IChatSettingsView>(_pathsProvider.GetChatSettingsViewPath(), true);
        }

    }
}
