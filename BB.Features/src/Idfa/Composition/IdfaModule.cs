/*
 * Maps each IDFA service interface to its implementation in the container. The tracking facade is
 * the stub, so the status always reads as Irrelevant and no tracking dialog is shown by it.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.Idfa.Commands;
using BB.Features.Idfa.Communication;
using Ioc;

namespace BB.Features.Idfa.Composition
{
    internal sealed class IdfaModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IIdfaTrackingFacade, StubIdfaTrackingFacade>();
            builder.Register<IShowRequestIdfaTrackingDialogNavigationHandler, ShowRequestIdfaTrackingDialogNavigationHandler>();
            builder.Register<IUpdateIdfaStatusCommand, UpdateIdfaStatusCommand>();
            builder.Register<IIdfaApi, IdfaApi>();
            builder.Register<IIdfaSettings, IdfaSettings>();
        }
    }
}
