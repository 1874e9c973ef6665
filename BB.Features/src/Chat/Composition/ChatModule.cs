/*
 * Registers the chat feature's API, controllers, services and views in the IoC container. The
 * showing behavior, chat paths provider, scroll width provider and admin page each choose between
 * two implementations through IsMobileLayout. The messenger and the relation status provider are
 * registered for decorating and then wrapped by a filter decorator and a cache decorator. A keyed
 * glyph mapper is resolved by name, through ChatModuleKey, by ChatMessageBuilder and
 * MessagesPanelView.
 */
using BB.Assets;
using BB.Controllers;
using BB.Device;
using BB.Features.Chat.Behaviors;
using BB.Features.Chat.Communication;
using BB.Features.Chat.Emoticons;
using BB.Features.Chat.Emoticons.Views;
using BB.Features.Chat.Messages;
using BB.Features.Chat.Messages.Views;
using BB.Features.Chat.Messenger;
using BB.Features.Chat.Messenger.Filters;
using BB.Features.Chat.Moderation;
using BB.Features.Chat.Moderation.Admin;
using BB.Features.Chat.Moderation.Relations;
using BB.Features.Chat.Moderation.Views;
using BB.Features.Chat.Settings;
using BB.Features.Chat.Settings.Views;
using BB.Features.Chat.Views;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.CustomGlyph;
using Ioc;
using JetBrains.Annotations;

namespace BB.Features.Chat.Composition
{
    [UsedImplicitly]
    internal class ChatModule : ICompositionModule
    {
        /// <summary>
        /// The key ties the keyed IGlyphMapSymbolsMapper registration to the two registrations that
        /// resolve that parameter by name; changing it in one place alone breaks that link.
        /// </summary>
        private const string ChatModuleKey = "ChatModule";

        public void Load(ContainerBuilder container)
        {
            container.Register<IChatApi, ChatApi>();

            // Controllers
            container.RegisterController<ChatPanelController>();
            container.RegisterController<Messages.MessagesController>();
            container.RegisterController<Emoticons.EmoticonsController>();
            container.RegisterController<Settings.SettingsController>();
            container.RegisterController<Moderation.BlockListController>();

            // ChatMessenger is the decorated core, one instance per lifetime scope, and consumers
            // of IChatMessenger receive it wrapped in ChatMessengerFilterDecorator.
            container
                .RegisterForDecorating<IChatMessenger, ChatMessenger>()
                .InstancePerLifetimeScope();
            container.RegisterDecorator<IChatMessenger, ChatMessengerFilterDecorator>();

            // Two implementations are registered under the same IChatMessageFilter service.
            container.Register<IChatMessageFilter, BlockUserChatMessageFilter>();
            container.Register<IChatMessageFilter, EmptyChatMessageFilter>();

            container
                .Register<MessageModelBuilder>()
                .InstancePerLifetimeScope();

            // This processor exists only inside a lifetime scope tagged "Authenticated".
            container
                .Register<ICheckUpdatesResponseProcessor, ChatUpdateProcessor>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container
                .Register<IEmoticonsFacade, EmoticonsFacade>()
                .InstancePerLifetimeScope();

            container
                .Register<ChatConfig>()
                .InstancePerLifetimeScope();

            container
                .Register<IGlyphMapSymbolsMapper, GlyphMapSymbolsMapper>()
                .InstancePerLifetimeScope()
                .Keyed(ChatModuleKey);

            container
                .Register<ChatMessageBuilder>()
                .WithResolveNamedParameter(typeof(IGlyphMapSymbolsMapper), ChatModuleKey);

            container
                .Register<IEmoticonsProvider, EmoticonsProvider>()
                .InstancePerLifetimeScope();

            container
                .Register<ITurnInSymbolProvider, TurnInSymbolProvider>()
                .InstancePerLifetimeScope();

            container
                .Register<IAchievementBadgeSymbolProvider, AchievementBadgeSymbolProvider>()
                .InstancePerLifetimeScope();

            container.Register<IModerationFacade, ModerationFacade>();

            // The showing behaviors are externally owned, so the container does not dispose them;
            // whoever resolves one must call its Dispose.
            container
                .Register<DefaultChatShowingBehavior>()
                .ExternallyOwned();

            container
                .Register<MobileChatShowingBehavior>()
                .ExternallyOwned();

            container
                .Register<TabletChatShowingBehavior>()
                .ExternallyOwned();

            // The repository is a single instance shared by every lifetime scope, while most other
            // services here live one per scope.
            container
                .Register<IEmoticonsRepository, EmoticonsRepository>()
                .SingleInstance();

            // Consumers of IRelationStatusProvider get RelationStatusProviderCache wrapping
            // RelationStatusProvider.
            container
                .RegisterForDecorating<IRelationStatusProvider, RelationStatusProvider>()
                .InstancePerLifetimeScope();
            container.RegisterDecorator<IRelationStatusProvider, RelationStatusProviderCache>();

            // Behaviors

            container
                .RegisterBasedOnCondition<IChatShowingBehavior, MobileChatShowingBehavior, DefaultChatShowingBehavior>(IsMobileLayout)
                .ExternallyOwned();

            // ChatPathProvider

            container
                .RegisterBasedOnCondition<IChatPathsProvider, MobileChatPathsProvider, NotMobileChatPathsProvider>(IsMobileLayout);

            container.Register<ChatSettings>();

            // The mobile provider sizes scroll content from the screen width; the default one uses
            // the container's own width.
            container
                .RegisterBasedOnCondition<IChatScrollWidthProvider, MobileChatScrollWidthProvider, DefaultChatScrollWidthProvider>(IsMobileLayout);

            container
                .RegisterBasedOnCondition<IAdminPage, PhoneAdminPage, DefaultAdminPage>(IsMobileLayout);

            // Views

            container.RegisterContentView<AnimEmoticons>();
            container.RegisterContentView<EmoticonsPlaceholder>();
            container.RegisterContentView<EmoticonTooltip>();
            container.RegisterContentView<IEmoticonsPanelView, EmoticonsPanelView>();
            container.RegisterContentView<StaticEmoticons>();

            container
                .RegisterContentView<IMessagesPanelView, MessagesPanelView>()
                .WithResolveNamedParameter(typeof(IGlyphMapSymbolsMapper), ChatModuleKey);

            container.RegisterContentView<UserMedals>();

            container.RegisterContentView<BlockedUserItem>();
            container.RegisterContentView<IBlockListPopup, BlockListPopup>();
            container.RegisterContentView<MessageMenu>();

            container.RegisterContentView<IChatSettingsView, ChatSettingsView>();

            container.RegisterContentView<IChatButtonView, ChatButtonView>();
            container.RegisterContentView<IChatSounds, ChatSounds>();
            container.RegisterContentView<IChatView, ChatView>();
            container.Register<IChatViewsFactory, ChatViewsFactory>();

            container.Register<MobileChatPathsProvider>();
            container.Register<NotMobileChatPathsProvider>();
        }

        /// <summary>
        /// Returns true to pick the first, mobile implementation in each conditional registration.
        /// Inside a container tagged "Slot", the result is true for every layout except
        /// PhoneLandscape; elsewhere, it is true only for Phone.
        /// </summary>
        private static bool IsMobileLayout(IContainer container)
        {
            var screenLayoutType = container.Resolve<IDeviceInfo>().ScreenLayoutType;
            var isPhone = screenLayoutType == ScreenLayoutType.Phone;
            var isMobileLayout = screenLayoutType == ScreenLayoutType.PhoneLandscape;
            // For example, PhoneLandscape in a "Slot" container gives false, so the default types
            // are used, while Phone outside one gives true, so the mobile types are used.
            return container.Resolve<IContainer>().Tag == "Slot" ? !isMobileLayout : isPhone;
        }
    }
}
