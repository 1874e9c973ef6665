/*
 * Registers the refund feature with the container: the refunds API, a refund manager per
 * authenticated scope, and the refund popup as a content view.
 */
using BB.Features.Composition.Infra;
using BB.Features.Refund.Communication;
using Ioc;

namespace BB.Features.Refund.Composition
{
    public class RefundsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container
                .Register<IProcessRefundsApi, ProcessRefundsApi>();

            // One refund manager per "Authenticated" lifetime scope, exposed under every interface
            // it implements.
            container
                .Register<RefundManager>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Binds the popup interface that RewardsHandler shows refunds through to its
            // implementation.
            container.RegisterContentView<IRefundPopup, RefundPopup>();
        }
    }
}
