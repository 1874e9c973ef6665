/*
 * Registers the privacy-policy command against its interface, and the settings class under its own
 * type, for injection.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.PrivacyPolicy.Composition
{
    internal class PrivacyPolicyModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IOpenPrivacyPolicyCommand, OpenPrivacyPolicyCommand>();
            builder.Register<PrivacyPolicySettings>();
        }
    }
}
