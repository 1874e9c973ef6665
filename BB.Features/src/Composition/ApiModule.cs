/*
 * Registers the server API layer on top of the conveyor from CommunicationModule. It covers a
 * chain of decorators around IRequestConveyor, request signing and validation, session factories,
 * and the per-feature API clients. Most signing and API services are tied to the lifetime scope
 * tagged "Authenticated", so one instance is shared inside each such scope. The throttle interval
 * is read from dynamic config. The decorators are registered in a fixed sequence, and that
 * sequence decides how they stack around the conveyor.
 */
using ApiCommunication.API.Infra.Conveyor;

using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Bff;
using BB.Features.Communication.City;
using BB.Features.Communication.Common;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Features.Communication.Common.RequestConveyorSteps;
using BB.Features.Communication.EndRound;
using BB.Features.Communication.Friends;
using BB.Features.Communication.Health;
using BB.Features.Communication.Purchase;
using BB.Features.Communication.User;
using BB.Features.Composition.Infra;

using DynamicConfig;

using Ioc;

namespace BB.Features.Composition
{
    public class ApiModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterDecorator<IRequestConveyor, CreateServerRequestConveyorDecorator>();

            // This is a single instance, so the delegate runs once. The interval is read from
            // dynamic config on first resolve, and later config changes do not reach this
            // throttler.
            container.RegisterDelegate<IRequestsThrottler>(c => new RequestsThrottler(c.Resolve<IDynamicConfig>().Get<int>("http:throttle_interval_ms")))
                .SingleInstance();

            container.RegisterDecorator<IRequestConveyor, ThrottleRequestConveyorDecorator>();
            // The settings value is picked at resolve time. If the resolving scope can supply a
            // GameSession, the decorator gets All; otherwise it gets AllowedBeforeGameSession.
            container.RegisterDecorator<IRequestConveyor, DataCollectorConveyorDecorator>()
                .WithParameter(new CustomParameter(typeof(DataCollectorConveyorDecoratorSettingsWrapper), c => c.TryResolve<GameSession>() != null ?
                    DataCollectorConveyorDecoratorSettingsWrapper.All : DataCollectorConveyorDecoratorSettingsWrapper.AllowedBeforeGameSession));

            container.Register<IResponseDataCollector, ResponseDataCollector>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.RegisterDecorator<IRequestConveyor, AddSessionTokenConveyorDecorator>();

            // CommunicationModule also registers RepeatRequestConveyorStep as
            // IRequestConveyorStep, so this service has more than one implementation.
            container.Register<IRequestConveyorStep, ValidateSignRequestConveyorStep>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IAuthKeyProvider, EmptyAuthKeyProvider>()
                .SingleInstance();

            container.Register<ISignedResponseParser, SignedResponseParser>();

            container.Register<IResponsePayloadProvider, ResponsePayloadProvider>();

            container.Register<ISigner, Signer>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IValidator, Validator>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IRandomBean, RandomBean>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IGameSessionFactory, GameSessionFactory>();

            container.Register<IServerSessionFactory, ServerSessionFactory>();

            container.RegisterForDecorating<IAuthenticatedSessionFactory, AuthenticatedSessionFactory>();

            container.Register<IPurchaseApi, PurchaseApi>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<ICityApi, CityApi>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IUserApi, UserApi>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IUserProfileApi, UserProfileApi>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IFriendsApi, FriendsApi>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // These four clients carry no scope tag, unlike the other APIs here, so they are not
            // bound to the "Authenticated" scope.
            container.Register<IHealthApi, HealthApi>();

            container.Register<IBffApi, BffApi>();

            container.Register<IEndRoundApi, EndRoundApi>();

            container.Register<IRefreshLoginTokenApi, RefreshLoginTokenApi>();
        }
    }
}
