using BB.Features.Composition.Infra;
using BB.Features.VipChat.Infrastructure;
using BB.Features.VipChat.Settings;
using Ioc;

namespace BB.Features.VipChat.Composition
{
    /// <summary>
    /// The VIP chat's settings, initializer and availability, one each per authenticated session.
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
        }
    }
}
