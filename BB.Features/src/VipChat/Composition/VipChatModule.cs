using BB.Features.Composition.Infra;
using BB.Features.VipChat.Api;
using BB.Features.VipChat.Commands;
using BB.Features.VipChat.Infrastructure;
using BB.Features.VipChat.Settings;
using BB.Features.VipChat.Views;
using Ioc;

namespace BB.Features.VipChat.Composition
{
    /// <summary>
    /// The VIP chat's settings, initializer, availability, chat window and service, one each per
    /// authenticated session, its server API and open command, and the unread messages indication.
    /// </summary>
    public class VipChatModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IVipChatSettings, VipChatSettings>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            builder.Register<VipChatInitializer>()
                .As<IVipChatInitializer>()
                .As<IVipChatInitializationStateProvider>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            builder.Register<IVipChatStateProvider, VipChatStateProvider>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            builder.Register<IVipChatProxy, VipChatProxy>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            builder.Register<IVipChatService, VipChatService>()
                .InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            builder.Register<IVipChatApi, VipChatApi>();
            builder.Register<IOpenVipChatCommand, OpenVipChatCommand>();
            builder.RegisterController<VipChatMessagesIndicationController>();
            // The views' unread badges are made through Func<IControlComponentHolder, AbstractTextRendererNode, ...>.
            builder.Register<IVipChatUnreadMessagesComponent, VipChatUnreadMessagesComponent>();
        }
    }
}
