/*
 * Registers the in-game notification services with the container as five interface-to-class
 * bindings, two of which are shared within a lifetime scope tagged "Authenticated".
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.InGameNotifications.Composition
{
	internal class InGameNotificationsModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container.Register<IInGameNotificationViewFactory, InGameNotificationViewFactory>();
			// Every consumer inside one "Authenticated" scope gets the same manager; bindings
			// without this call keep the container's default lifetime.
			container.Register<IInGameNotificationsManager, InGameNotificationsManager>().InstancePerMatchingLifetimeScope("Authenticated");
			container.Register<IInGameNotificationsFacade, InGameNotificationsFacade>();
			container.Register<IInGameNotificationMessageProvider, InGameNotificationMessageProvider>();
			container.Register<INotificationService, NotificationService>().InstancePerMatchingLifetimeScope("Authenticated");
		}
	}
}
