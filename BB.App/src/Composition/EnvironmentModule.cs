/*
 * Wraps five environment services in decorators tied to the main thread's environment: the
 * clipboard, the push token provider, the local notification scheduler, the text communicator and
 * the rate-us service.
 */
using BB.Environment;
using BB.Features.Composition.Infra;
using BB.Features.TextCommunicator;
using Ioc;
using Monosyne.Threading;

namespace BB.App.Composition
{
    internal class EnvironmentModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            // The clipboard decorator is built by a delegate that resolves the IThreadEnvironment
            // keyed by Threads.Main and passes its TaskScheduler. The other four decorators get
            // the environment through WithThreadEnvironment.
            container.RegisterDelegateDecorator<IClipboard>(
                (r, c) => new ClipboardActiveObjectDecorator(c, r.ResolveKeyed<IThreadEnvironment>(Threads.Main).TaskScheduler));

            container.RegisterDecorator<IPushNotificationsTokenProvider, PushNotificationsTokenProviderActiveObjectDecorator>()
                .WithThreadEnvironment(Threads.Main);
            container.RegisterDecorator<ILocalNotificationsScheduler, LocalNotificationsSchedulerActiveObjectDecorator>()
                .WithThreadEnvironment(Threads.Main);
            container.RegisterDecorator<ITextCommunicator, TextCommunicatorActiveObjectDecorator>()
                .WithThreadEnvironment(Threads.Main);
            container.RegisterDecorator<ISystemRateUsService, SystemRateUsServiceActiveObjectDecorator>()
                .WithThreadEnvironment(Threads.Main);
        }
    }
}
