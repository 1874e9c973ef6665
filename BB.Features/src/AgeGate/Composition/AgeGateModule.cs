/*
 * Registers the two age gate popups as content views, the verifier, AgeGateSettings as one shared
 * instance for the whole container, and AgeGateController as a controller.
 */
using BB.Features.AgeGate.View;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.AgeGate.Composition
{
    public class AgeGateModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterContentView<IAgeGatePopup, AgeGatePopup>();
            builder.RegisterContentView<IAgeGateErrorPopup, AgeGateErrorPopup>();
            builder.Register<IAgeGateVerifier, AgeGateVerifier>();
            builder.Register<AgeGateSettings>().SingleInstance();
            builder.RegisterController<AgeGateController>();
        }
    }
}
