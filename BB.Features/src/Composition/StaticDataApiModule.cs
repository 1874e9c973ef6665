/*
 * Wires the authentication and static data APIs into the container. Each API is built inside a
 * registered delegate that, when resolved, assembles a request conveyor over the resolved
 * IApiRequestManager with its own step array, then passes that conveyor to the API constructor.
 * The authentication path adds a sign-validation step and a signing decorator through the two
 * private helpers, which resolve their validator, random bean and ruid provider with
 * StaticDataServiceKey. The keyed registrations in Load supply the validator and random bean that
 * those lookups expect.
 */
namespace BB.Features.Composition
{
    using global::ApiCommunication.API.Infra;
    using BB.Features.Communication;
    using BB.Features.Communication.Authentication;
    using BB.Features.Communication.Common;
    using BB.Features.Communication.Common.RequestConveyors;
    using BB.Features.Communication.Common.RequestConveyorSteps;
    using BB.Features.Communication.StaticData;
    using BB.Features.Composition.Infra;
    using BB.Networking;
    using global::DynamicConfig;
    using Ioc;

    /// <summary>
    /// Registers the authentication and static data APIs, each with its own request conveyor.
    /// </summary>
    public class StaticDataApiModule : ICompositionModule
    {
        /// <summary>
        /// Key shared by the validator, random bean and ruid provider that the APIs below resolve.
        /// </summary>
        public const string StaticDataServiceKey = "StaticDataServiceKey";
        /// <summary>
        /// The delegate bodies resolve their dependencies only when invoked, so they can refer to
        /// services that are registered later in this method.
        /// </summary>
        public void Load(ContainerBuilder container)
        {
            container.RegisterDelegate<IAuthenticationApi>(resolver =>
            {
                // Steps run in array order: sign validation comes before logging.
                var requestConveyor = new global::ApiCommunication.API.Infra.Conveyor.RequestConveyor(
                    resolver.Resolve<IApiRequestManager>())
                {
                    // The validation step receives the IValidator keyed with StaticDataServiceKey,
                    // which is the StaticDataValidator registered below.
                    Steps = new global::ApiCommunication.API.Infra.Conveyor.IRequestConveyorStep[]
                    {
                        ResolveValidateSignRequestConveyorStep(resolver),
                        new LoggingRequestConveyorStep(resolver.Resolve<global::EventStream.IEventStream>()),
                    }
                };

                // Wraps the conveyor so requests are signed with the dynamic config, auth key
                // provider and keyed random bean.
                var authenticationRequestConveyor = ResolveCreateServerDecorator(requestConveyor, resolver);

                // The instrumentation decorator is the outermost layer callers of
                // IAuthenticationApi receive.
                return new AuthenticationApiInstrumentationDecorator(new AuthenticationApi(
                    resolver.Resolve<System.Collections.Generic.IEnumerable<IDeviceInfoRequestComposer>>(),
                    resolver.Resolve<IServerSettings>(),
                    authenticationRequestConveyor,
                    resolver.ResolveKeyed<IRandomBean>(StaticDataServiceKey),
                    resolver.Resolve<Analytics.AppsFlyer.IAppsFlyer>(),
                    resolver.Resolve<Analytics.DeepLink.IDeepLinksTrackingService>(),
                    resolver.Resolve<IDeviceInfoModelProvider>(),
                    resolver.Resolve<IAuthUserInfoProvider>()), resolver.Resolve<AmbientContext>());
            });

            // IDeviceInfoModelProvider and IAuthUserInfoProvider, mapped here, are constructor
            // arguments of AuthenticationApi in the delegate above.
            container.Register<IDeviceInfoModelProvider, DeviceInfoModelProvider>();
            container.Register<IAuthUserInfoStorage, DefaultAuthUserInfoStorage>();
            container.Register<IAuthUserInfoProvider, AuthUserInfoProvider>();

            // As a single instance under the key, the same StaticDataValidator object is handed to
            // every ValidateSignRequestConveyorStep that ResolveValidateSignRequestConveyorStep
            // builds.
            container.Register<StaticDataValidator>().As<IValidator>()
                .Keyed(StaticDataServiceKey).SingleInstance();
            // SingleInstance means every keyed IRandomBean resolution returns one
            // StaticDataRandomBean, so AuthenticationApi and the Signer in
            // ResolveCreateServerDecorator share the same object.
            container.Register<StaticDataRandomBean>().As<IRandomBean>()
                .Keyed(StaticDataServiceKey).SingleInstance();
            // Unlike authentication, this conveyor has only the logging step, with no sign
            // validation or signing decorator.
            container.RegisterDelegate<IStaticDataApi>(resolver =>
                {
                    // Despite its name, this variable holds the request conveyor, not the API; it
                    // becomes the first StaticDataApi argument.
                    var staticDataApi = new global::ApiCommunication.API.Infra.Conveyor.RequestConveyor(
                        resolver.Resolve<IApiRequestManager>())
                    {
                        Steps = new global::ApiCommunication.API.Infra.Conveyor.IRequestConveyorStep[]
                        {
                            new LoggingRequestConveyorStep(resolver.Resolve<global::EventStream.IEventStream>()),
                        }
                    };

                    // StaticDataApi takes the conveyor directly, with no instrumentation wrapper,
                    // and resolves the ruid provider with the same key the signing decorator uses.
                    return new StaticDataApi(
                        staticDataApi,
                        resolver.Resolve<Device.IDeviceInfo>(),
                        resolver.Resolve<IServerSettings>(),
                        resolver.ResolveKeyed<Features.Ruid.IRuidProvider>(StaticDataServiceKey));
                });
        }

        /// <summary>
        /// Builds a new step on each IAuthenticationApi resolution, pairing the signed-response
        /// parser with the keyed validator.
        /// </summary>
        private static ValidateSignRequestConveyorStep ResolveValidateSignRequestConveyorStep(IContainer resolver)
        {
            return new ValidateSignRequestConveyorStep(
                resolver.Resolve<ISignedResponseParser>(),
                resolver.ResolveKeyed<IValidator>(StaticDataServiceKey));
        }

        /// <summary>
        /// Receives the conveyor with both steps already set, so signing wraps the whole step
        /// array; the Signer is constructed here rather than resolved from the container.
        /// </summary>
        private static CreateServerRequestConveyorDecorator ResolveCreateServerDecorator(global::ApiCommunication.API.Infra.Conveyor.IRequestConveyor requestConveyor, IContainer resolver)
        {
            return new CreateServerRequestConveyorDecorator(
                requestConveyor,
                new Signer(
                    resolver.Resolve<IDynamicConfig>(),
                    resolver.Resolve<IAuthKeyProvider>(),
                    resolver.ResolveKeyed<IRandomBean>(StaticDataServiceKey)),
                resolver.Resolve<IServerSettings>(),
                resolver.ResolveKeyed<Features.Ruid.IRuidProvider>(StaticDataServiceKey));
        }
    }
}
