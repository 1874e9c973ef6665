/*
 * Adds the styled UI parts to the container: Load maps four interfaces to their styled UI classes,
 * and unlike SubmitFormModule it calls SingleInstance on none of them.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.StyledUi.Components;
using BB.Features.FeaturedSystem.Modules.StyledUi.Preloading;
using BB.Features.FeaturedSystem.Modules.StyledUi.Views;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.StyledUi
{
    /// <summary>
    /// Registers the styled UI binder, factory, presenter and preloader.
    /// </summary>
    public class StyledUiComponentModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // SubmitFormModule also registers IComponentBinder and IComponentFactory, so each of
            // these interfaces has one implementation per module.
            container.Register<IComponentBinder, StyledUiComponentBinder>();
            container.Register<IComponentFactory, StyledUiComponentFactory>();
            // The presenter's constructor takes IErrorHandler and StyleUi.IStyleUiViewFactory, so
            // the container must be able to supply both.
            container.Register<IStyledUiComponentPresenter, StyledUiComponentPresenter>();
            container.Register<IStyledUiComponentPreloader, StyledUiComponentPreloader>();
        }
    }
}
