/*
 * Binder that accepts one component type and does nothing with it, so those components count as
 * supported but are never bound. TryPrepare always returns false, which makes the callers skip
 * Prepare, binding, subcomponents and Finalize. The other members are empty implementations of the
 * interface.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Views;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class NullComponentBinder : IComponentBinder
    {
        public NullComponentBinder(ComponentType supportedComponent)
        {
            SupportedComponent = supportedComponent;
        }

        public ComponentType SupportedComponent { get; }

        public void Prepare(ComponentModel component, IFeaturedViewFacade viewFacade)
        {
        }

        /// <summary>
        /// Unlike ComponentBinderBase.TryPrepare, this skips the component without setting its
        /// visibility on the facade.
        /// </summary>
        public bool TryPrepare(ComponentModel component, IFeaturedViewFacade viewFacade) => false;

        public void Bind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
        }

        public Task BindComponentAsync(ComponentModel component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            return Task.CompletedTask;
        }

        public void Finalize(ComponentModel component, IFeaturedViewFacade viewFacade)
        {
        }
    }
}
