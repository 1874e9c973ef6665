/*
 * Binds a rendering model's component tree onto a content view asynchronously. A view facade is
 * created per call, and each component's binder is looked up by type. Each component is driven
 * through TryPrepare, Prepare and BindComponentAsync, then its subcomponents depth-first, then
 * Finalize. Everything bound is collected into one new ComponentsBindingContext that the result
 * carries. A FeaturedSystemException, or any exception once cancellation was requested, yields a
 * result without a context instead of propagating.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Views;
using Core;
using XLog;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    internal class ComponentsBinder : IComponentsBinder
    {
        private readonly Func<IContentView, FeaturedViewFacadeParameters, IFeaturedViewFacade> _facadeFactory;
        private readonly System.Collections.Generic.Dictionary<ComponentType, IComponentBinder> _contentBinders;

        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("ComponentsBinder");

        public ComponentsBinder(IComponentBinder[] componentBinders, Func<IContentView, FeaturedViewFacadeParameters, IFeaturedViewFacade> facadeFactory)
        {
            // ToDictionary throws if two binders declare the same SupportedComponent, so each
            // binder type must be unique.
            _contentBinders = componentBinders.ToDictionary(x => x.SupportedComponent, x => x);
            _facadeFactory = facadeFactory;
        }

        public async Task<OperationResult<IComponentsBindingContext>> BindAsync(RenderingModel renderingModel, IContentView view, IBindingErrorHandler bindingErrorHandler,
            FeaturedViewFacadeParameters featuredViewFacadeParameters, CancellationToken token)
        {
            Log.Trace(nameof(BindAsync));
            try
            {
                var viewFacade = _facadeFactory(view, featuredViewFacadeParameters);

                var bindingContext = new ComponentsBindingContext();

                // Components are awaited one after another, so binding follows model order.
                await BindComponentsInternalAsync(renderingModel.Components, viewFacade, bindingContext, bindingErrorHandler);

                return new OperationResult<IComponentsBindingContext>(bindingContext);
            }
            catch (FeaturedSystemException)
            {
                // A failure result without a context lets the caller see the failure as a value
                // rather than an exception.
                return new OperationResult<IComponentsBindingContext>();
            }
            catch (Exception) when (token.IsCancellationRequested)
            {
                return new OperationResult<IComponentsBindingContext>();
            }
        }

        private async Task BindComponentsInternalAsync(ComponentModel[] components, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext,
            IBindingErrorHandler bindingErrorHandler)
        {
            Log.Trace(nameof(BindComponentsInternalAsync));
            foreach (var component in components)
            {
                // A component of an unknown type is reported and skipped together with its
                // subcomponents, and the loop continues with the next one.
                if (!_contentBinders.TryGetValue(component.Type, out var binder))
                {
                    bindingErrorHandler.ComponentNotSupported(component);
                    continue;
                }

                try
                {
                    // A hidden component is skipped entirely: no Prepare, no subcomponents and no
                    // Finalize.
                    if (!binder.TryPrepare(component, viewFacade))
                    {
                        continue;
                    }

                    binder.Prepare(component, viewFacade);
                    await binder.BindComponentAsync(component, viewFacade, bindingContext);

                    // Subcomponents share the same facade and context. For scoped binders they are
                    // therefore bound inside the scope opened by Prepare, which Finalize closes
                    // after them.
                    if (component.SubComponents != null)
                    {
                        await BindComponentsInternalAsync(component.SubComponents, viewFacade, bindingContext, bindingErrorHandler);
                    }
                }
                catch (ComponentPrepareException e)
                {
                    // Prepare errors are always reported and then rethrown, ending the whole pass.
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
                    // A bind error aborts only when the handler says so. Otherwise the component
                    // still reaches Finalize below, but its subcomponents were skipped by the
                    // exception.
                    if (bindingErrorHandler.ShouldThrow(e))
                    {
                        throw;
                    }
                }

                // Reached after a successful bind or a tolerated bind error; a rethrown exception
                // leaves this call out.
                binder.Finalize(component, viewFacade);
            }
        }
    }
}
