/*
 * Registers the UI actions builder and the DTO converter with the container so they can be
 * resolved through their interfaces.
 */
using BB.Features.Composition.Infra;
using BB.Features.UiActions.Dtos;
using Ioc;

namespace BB.Features.UiActions.Composition
{
    internal class UiActionsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IUiActionsBuilder, UiActionsBuilder>();
            builder.Register<IUiActionDtoConverter, UiActionDtoConverter>();
        }
    }
}
