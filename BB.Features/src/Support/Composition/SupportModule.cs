/*
 * Registers the support feature's services in the IoC container: the URI provider and open-page
 * command per lifetime scope, the support settings as a single instance, and a send-logs settings
 * delegate.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Support.Composition
{
    public class SupportModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<ISupportUriProvider, SupportUriProvider>().InstancePerLifetimeScope();
            container.Register<ISupportSettings, SupportSettings>().SingleInstance();
            container.Register<IOpenSupportPageCommand, OpenSupportPageCommand>().InstancePerLifetimeScope();
            
            container.Register<SendLogsSettings>();
            container.Register<DefaultSendLogsSettings>();
            // TryResolve yielding null makes the delegate fall back to DefaultSendLogsSettings
            // with its fixed timeout.
            container.RegisterDelegate<ISendLogsSettings>(c => c.TryResolve<SendLogsSettings>() ?? c.Resolve<DefaultSendLogsSettings>());
        }
    }
}
