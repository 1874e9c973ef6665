/*
 * Wires the payment-settings feature into the container by binding IOpenPaymentSettingsCommand to
 * a stub whose open call completes at once and does nothing.
 */
using BB.Features.Composition.Infra;
using BB.Features.PaymentSettings.Commands;
using BB.Features.PaymentSettings.Stubs;
using Ioc;

namespace BB.Features.PaymentSettings.Composition
{
    public class PaymentSettingsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IOpenPaymentSettingsCommand, OpenPaymentSettingsCommandStub>();
        }
    }
}
