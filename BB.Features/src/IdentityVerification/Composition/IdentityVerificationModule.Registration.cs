/*
 * Registers the identity verification popups as content views, along with the verify command, the
 * settings and an AuthenticationInfoUpdater as a root-scope initializer. Only AuthenticationInfo
 * is marked SingleInstance, so every resolution of it shares one object.
 */
using BB.Features.Composition.Infra;
using BB.Features.IdentityVerification.Views;
using Ioc;

namespace BB.Features.IdentityVerification.Composition
{
    sealed class IdentityVerificationModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterContentView<IIdentityVerificationPopup, IdentityVerificationPopup>();
            container.RegisterContentView<IHowToSwitchAccountPopup, HowToSwitchAccountPopup>();

            container.Register<IVerifyIdentityCommand, VerifyIdentityCommand>();

            container.Register<IRootScopeInitializer, AuthenticationInfoUpdater>();

            container.Register<IIdentityVerificationSettings, IdentityVerificationSettings>();
            container.Register<AuthenticationInfo>().SingleInstance();
        }
    }
}
