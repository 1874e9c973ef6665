/*
 * Adds the request pipeline pieces used only once the user is signed in: response data collection,
 * session-token attachment and one response collector per authenticated scope.
 */
using ApiCommunication.API.Infra.Conveyor;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Composition
{
    public class ApiAuthModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // The signed-in scope has its game session, so all the response data is collected.
            builder.RegisterDecorator<IRequestConveyor, DataCollectorConveyorDecorator>()
                .WithParameter(new TypedParameter(typeof(DataCollectorConveyorDecoratorSettingsWrapper), DataCollectorConveyorDecoratorSettingsWrapper.All));
            // Wraps the same IRequestConveyor so that outgoing requests carry the session token.
            builder.RegisterDecorator<IRequestConveyor, AddSessionTokenConveyorDecorator>();
            // One collector is shared within each lifetime scope tagged "Authenticated", so its
            // data lives and ends with that scope.
            builder.Register<IResponseDataCollector, ResponseDataCollector>().InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
