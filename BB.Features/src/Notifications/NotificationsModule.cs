/*
 * Wires up local notifications. The repository is a singleton, so the facade, the manager and the
 * service share one store. The manager is a single root initializer, and the service gets one
 * instance per "Authenticated" lifetime scope.
 */
using BB.Environment;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Notifications
{
	internal class NotificationsModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container.Register<ILocalNotificationsRepository, LocalNotificationsRepository>()
				.SingleInstance();
			container.Register<ILocalNotificationsFacade, LocalNotificationsFacade>();
			container.Register<IRootScopeInitializer, LocalNotificationsManager>()
				.SingleInstance();
			container.Register<IAuthScopeInitializer, LocalNotificationsService>()
				.InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<LocalNotificationsSettings>();
		}
	}
}
