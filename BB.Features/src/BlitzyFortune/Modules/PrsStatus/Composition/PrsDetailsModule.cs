/*
 * Registers the PRS details converter, the PRS status view, its factory and its controller. The
 * view is ExternallyOwned because PrsStatusController disposes it in OnDispose.
 */
using BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Model;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Controllers;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Composition
{
    internal class PrsDetailsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IPrsDetailsConverter, PrsDetailsConverter>();
            container.Register<IPrsStatusView, PrsStatusView>().ExternallyOwned();
            container.Register<IPrsStatusViewFactory, PrsStatusViewFactory>();
            container.RegisterController<PrsStatusController>();
        }
    }
}
