/*
 * Synchronous counterpart of the components binder that works on a tree whose components are
 * already preloaded. Each ComponentRenderingContext carries the model, its PreloadComponentModel
 * and its subcomponent contexts. Each component goes through TryPrepare, Prepare, Bind on the
 * preload model, its subcomponents and Finalize, collecting into a fresh ComponentsBindingContext.
 * A FeaturedSystemException becomes a result without a context, and other exceptions propagate.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Views;
using Core;
using XLog;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class PreloadedComponentsBinder : IPreloadedComponentsBinder
    {
        /// <summary>
        /// Uses the same logger name as ComponentsBinder, so both binders trace under one name.
        /// </summary>
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("ComponentsBinder");

        private readonly Func<IContentView, FeaturedViewFacadeParameters, IFeaturedViewFacade> _facadeFactory;
        private readonly System.Collections.Generic.Dictionary<ComponentType, IComponentBinder> _contentBinders;

        public PreloadedComponentsBinder(IComponentBinder[] componentBinders, Func<IContentView, FeaturedViewFacadeParameters, IFeaturedViewFacade> facadeFactory)
        {
            // ToDictionary throws here if two binders declare the same SupportedComponent.
            _contentBinders = componentBinders.ToDictionary(x => x.SupportedComponent, x => x);
            _facadeFactory = facadeFactory;
        }

        public OperationResult<IComponentsBindingContext> Bind(RenderingModel renderingModel,
            IContentView view,
            IBindingErrorHandler bindingErrorHandler,
            FeaturedViewFacadeParameters featuredViewFacadeParameters)
        {
            try
            {
                var viewFacade = _facadeFactory(view, featuredViewFacadeParameters);

                var bindingContext = new ComponentsBindingContext();

                // Reads ComponentContexts rather than Components, and nothing is loaded here, so
                // preloading must be finished before this call.
                BindComponentsInternal(renderingModel.ComponentContexts, viewFacade, bindingContext, bindingErrorHandler);

                return new OperationResult<IComponentsBindingContext>(bindingContext);
            }
            catch (FeaturedSystemException)
            {
                return new OperationResult<IComponentsBindingContext>();
            }
        }

        private void BindComponentsInternal(ComponentRenderingContext[] componentContexts,
            IFeaturedViewFacade viewFacade,
            IComponentsBindingContext bindingContext,
            IBindingErrorHandler bindingErrorHandler)
        {
            Log.Trace(nameof(BindComponentsInternal));
            foreach (var component in componentContexts)
            {
                var componentModel = component.Component;
                if (!_contentBinders.TryGetValue(componentModel.Type, out var binder))
                {
                    bindingErrorHandler.ComponentNotSupported(componentModel);
                    continue;
                }

                try
                {
                    if (!binder.TryPrepare(componentModel, viewFacade))
                    {
                        continue;
                    }

                    binder.Prepare(componentModel, viewFacade);
                    // Calls Bind directly, bypassing BindComponentAsync and the preloading
                    // setting. For ComponentBinderBase binders, a model that is not ready throws
                    // ComponentBindException.
                    binder.Bind(component.PreloadComponentModel, viewFacade, bindingContext);

                    // Checks the model's SubComponents for null but recurses into
                    // SubComponentContexts, so the two must be kept in step.
                    if (componentModel.SubComponents != null)
                    {
                        BindComponentsInternal(component.SubComponentContexts, viewFacade, bindingContext, bindingErrorHandler);
                    }
                }
                catch (ComponentPrepareException e)
                {
                    bindingErrorHandler.OnError(e);
                    throw;
                }
                catch (ComponentLoadException e)
                {
                    bindingErrorHandler.OnError(e);
                    throw;
                }
                catch (ComponentBindException e)
                {
                    bindingErrorHandler.OnError(e);
                    // As in the async binder, only the types the handler names abort the pass;
                    // other bind errors fall through to Finalize.
                    if (bindingErrorHandler.ShouldThrow(e))
                    {
                        throw;
                    }
                }

                // Runs after success or a tolerated bind error, closing any scope that Prepare
                // opened.
                binder.Finalize(componentModel, viewFacade);
            }
        }
    }
}
