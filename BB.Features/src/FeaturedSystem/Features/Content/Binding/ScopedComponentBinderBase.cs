/*
 * Binder base for components that group their children. Prepare opens a view scope named by the
 * component's type and name, and Finalize closes it, so the subcomponents bound in between are
 * handled inside that scope.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public abstract class ScopedComponentBinderBase<TComponent> : ComponentBinderBase<TComponent> where TComponent : ComponentModel
    {
        protected ScopedComponentBinderBase(ComponentType supportedComponent, IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings) : base(supportedComponent,
            featuredSystemPreloadingSettings)
        {
        }

        protected override void OnPrepare(TComponent component, IFeaturedViewFacade viewFacade)
        {
            // A subclass overriding OnPrepare must call base, or the EndScope in OnFinalize will
            // close a scope this component never opened.
            viewFacade.BeginScope(component.Type, component.Name);
        }

        protected override void OnFinalize(TComponent component, IFeaturedViewFacade viewFacade)
        {
            viewFacade.EndScope();
        }
    }
}
