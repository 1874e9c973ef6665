/*
 * Registers the Apptim proxy as a single shared root controller initializer, so its subscriptions
 * are made only once.
 */
using BB.Controllers;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.Apptim.Composition
{
    public class ApptimModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IRootControllerInitializer, ApptimProxy>()
                     .SingleInstance();
        }
    }
}
