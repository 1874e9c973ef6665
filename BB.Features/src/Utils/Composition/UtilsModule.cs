/*
 * Registers utility services with the IoC container and chooses a lifetime for each. The scene
 * holder lives per "Authenticated" scope, the task service and popup keyboard settings are single
 * instances, and popup and controller commands live per lifetime scope. Registrations with no
 * lifetime call use the container's default. The input listener is marked externally owned.
 */
using BB.Commands;
using BB.Device;
using BB.Features.Composition.Infra;
using BB.Features.Utils.Input;
using BB.Features.Utils.Showing;
using BB.Features.Utils.TransformInteractions;
using BB.Features.Utils.TransformInteractions.Common;
using BB.Features.Resources.Loader;
using BB.Features.Utils.TimeServices.Device;
using BB.Features.Utils;
using Ioc;

namespace BB.Features.Utils.Composition
{
    public class UtilsModule : ICompositionModule
	{
        public void Load(ContainerBuilder container)
        {
            // One SceneHolder is shared within each lifetime scope tagged "Authenticated".
            container.Register<ISceneHolder, SceneHolder>().InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<ITaskService, TaskService>().SingleInstance();

            // This call and the decorator registration below form a pair: resolving
            // IShowPopupCommand gives ShowPopupCommandLoadDecorator wrapped around
            // ShowPopupCommand.
            container.RegisterForDecorating<IShowPopupCommand, ShowPopupCommand>()
                .InstancePerLifetimeScope();
            container.RegisterDecorator<IShowPopupCommand, ShowPopupCommandLoadDecorator>();

            container.Register<ICreateControllerCommand, CreateControllerCommand>().InstancePerLifetimeScope();

            // Externally owned, so the container does not dispose the listener; its users release
            // their own registrations.
            container.Register<IInputListener, InputListener>().ExternallyOwned();

            container.Register<IInteractionInputManager, InteractionInputManager>();
            container.Register<ITransformInteractorFactory, TransformInteractorFactory>();

            // Registered as its concrete type, with no interface, because callers build behaviors
            // through its fluent methods.
            container.Register<ShowingBehaviorFactory>().AsSelf();

            container.Register<IFastForwardManager, FastForwardManager>();

            container.RegisterForDecorating<IPopupKeyboardSettings, PopupKeyboardSettings>().SingleInstance();

            container.Register<IGameTimerFactory, GameTimerFactory>();
            container.Register<ISubOsNameProvider, DefaultSubOsNameProvider>();

            // DeviceTimeService
            container.Register<IDeviceTimeProvider, DeviceTimeProvider>();
            container.Register<IDeviceModelProvider, DeviceModelProvider>();
        }
    }
}
