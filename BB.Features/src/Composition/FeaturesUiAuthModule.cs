/*
 * Registers the connection-lost popup view with false as its bool argument; FeaturesUiModule
 * registers the same view with true.
 */
using BB.Features.Composition.Infra;
using BB.Features.Views.Generic;
using Ioc;

namespace BB.Features.Composition
{
    public class FeaturesUiAuthModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterContentView<IConnectionLostPopup, ConnectionLostPopup>()
                .WithParameter(new TypedParameter(typeof(bool), false));
        }
    }
}
