/*
 * Wires the access-token update feature into the container: the update command, an empty update
 * service that is also exposed as an auth scope initializer, and a single token provider.
 */
namespace BB.Features.UpdateAcessToken.Composition
{
    using Features.Composition.Infra;
    using Ioc;
    using BB.SocialNetwork;


    public class UpdateAcessTokenModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IOAuthUpdateCommand, OAuthUpdateCommand>();
            // One service instance is shared by each lifetime scope tagged "Authenticated".
            container.Register<IOAuthUpdateService, OAuthUpdateServiceStub>()
                     .As<IAuthScopeInitializer>()
                     .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IFacebookAcessTokenProvider, FacebookAcessTokenProviderStub>().SingleInstance();
        }
    }
}
