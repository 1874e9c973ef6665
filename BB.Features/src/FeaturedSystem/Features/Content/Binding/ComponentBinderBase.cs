/*
 * Shared template for binders of one component type. The public entry points cast the generic
 * ComponentModel to TComponent and call protected hooks that subclasses override. They also rewrap
 * node-not-found failures as component exceptions that carry the component's type, id and name.
 * The shown callers drive the order TryPrepare, Prepare, then BindComponentAsync or Bind, then
 * Finalize. BindComponentAsync reads the preloading setting on every call to choose between the
 * preload path (OnPreloadAsync, then Bind and OnBind) and the direct OnBindAsync path.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using Core.Utils;
using JetBrains.Annotations;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public abstract class ComponentBinderBase<TComponent> : IComponentBinder where TComponent : ComponentModel
    {
        private readonly IFeaturedSystemPreloadingSettings _preloadingSettings;

        /// <summary>
        /// Key under which the component binders register this binder; two binders with the same
        /// value make the binders' ToDictionary throw.
        /// </summary>
        public ComponentType SupportedComponent { get; }

        protected ComponentBinderBase(ComponentType supportedComponent, IFeaturedSystemPreloadingSettings preloadingSettings)
        {
            SupportedComponent = supportedComponent;
            _preloadingSettings = preloadingSettings;
        }

        /// <summary>
        /// Returns false only when visibility is overridden to something other than Visible. The
        /// facade is given the visibility first, so a hidden component is set invisible and then
        /// skipped by the caller. Without an override the view's visibility is left as it is.
        /// </summary>
        public bool TryPrepare(ComponentModel component, IFeaturedViewFacade viewFacade)
        {
            if (component.VisibilityOverridden)
            {
                var visible = component.OverriddenVisibilityState == OverriddenVisibilityState.Visible;
                viewFacade.SetupVisible(component.Type, component.Name, visible);

                if (!visible)
                {
                    return false;
                }
            }

            return true;
        }

        public void Bind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // Binding requires a ready preload model; a model that is not ready is reported as a
            // bind error before any hook runs.
            if (!preloadComponent.IsReady)
            {
                throw new ComponentBindException(preloadComponent.Type,
                    $"Error trying to bind not preloaded component id {preloadComponent.Component.ComponentId} name={preloadComponent.Component.Name}");
            }

            // Only ComponentNodeNotFoundException is rewrapped; any other exception from OnBind
            // passes through unchanged.
            try
            {
                OnBind(preloadComponent, viewFacade, bindingContext);
            }
            catch (ComponentNodeNotFoundException e)
            {
                throw new ComponentBindException(preloadComponent.Type,
                    $"Error binding component id={preloadComponent.Component.ComponentId} name={preloadComponent.Component.Name}", e);
            }
        }

        public void Prepare(ComponentModel component, IFeaturedViewFacade viewFacade)
        {
            try
            {
                // The cast throws InvalidCastException if the component is not a TComponent, and
                // that exception is not caught here.
                OnPrepare((TComponent) component, viewFacade);
            }
            catch (ScopeComponentNodeNotFoundException e)
            {
                // Scope node lookup failures become prepare errors, which both shown binders
                // report and then rethrow, aborting the whole tree.
                throw new ComponentPrepareException(component.Type,
                    $"Error preparing component id={component.ComponentId} name={component.Name}", e);
            }
        }

        public async Task BindComponentAsync(ComponentModel component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            try
            {
                // The setting is read on every call, so a change takes effect for the next
                // component bound.
                if (_preloadingSettings.IsPreloadingEnabled)
                {
                    // Preload path: the hook produces a preload model, then Bind checks IsReady
                    // and calls OnBind; OnBindAsync is not called on this path.
                    Bind(await OnPreloadAsync((TComponent) component), viewFacade, bindingContext);
                    return;
                }

                await OnBindAsync((TComponent) component, viewFacade, bindingContext);
            }
            catch (ComponentNodeNotFoundException e)
            {
                throw new ComponentBindException(component.Type,
                    $"Error binding component id={component.ComponentId} name={component.Name}", e);
            }
        }

        public void Finalize(ComponentModel component, IFeaturedViewFacade viewFacade)
        {
            OnFinalize((TComponent) component, viewFacade);
        }

        protected virtual void OnPrepare(TComponent component, IFeaturedViewFacade viewFacade)
        {
            // Nothing
        }

        /// <summary>
        /// The default does no loading and only wraps the component; whether Bind then accepts it
        /// depends on that model's IsReady.
        /// </summary>
        protected virtual Task<PreloadComponentModel> OnPreloadAsync([NotNull] TComponent component)
        {
            return Task.FromResult(new PreloadComponentModel(component));
        }

        /// <summary>
        /// OnBind and OnBindAsync are alternatives chosen by the preloading setting, so a subclass
        /// meant to work in both modes overrides both.
        /// </summary>
        protected virtual void OnBind([NotNull] PreloadComponentModel preloadComponent, [NotNull] IFeaturedViewFacade viewFacade, [NotNull] IComponentsBindingContext bindingContext)
        {
            // Nothing
        }

        protected virtual Task OnBindAsync(TComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            return TaskUtils.CompletedTask;
        }

        protected virtual void OnFinalize(TComponent component, IFeaturedViewFacade viewFacade)
        {
            // Nothing
        }
    }
}
