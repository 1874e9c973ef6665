/*
 * Registers the two log sending commands. The interactive one is shared per lifetime scope, and
 * the silent one uses the container's default lifetime.
 */
using BB.Features.Composition.Infra;
using BB.Logging;
using Ioc;

namespace BB.Features.Logging.Composition
{
    internal class LoggingModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISendLogsCommand, SendLogsCommand>()
                .InstancePerLifetimeScope();

            builder.Register<ISilentSendLogsCommand, SilentSendLogsCommand>();
        }
    }
}
