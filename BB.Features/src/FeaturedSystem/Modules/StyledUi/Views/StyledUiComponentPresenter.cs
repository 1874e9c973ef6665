/*
 * Places a style UI view inside a component's "mc_placeholder" container, either by building it
 * asynchronously (PresentAsync) or by taking an already preloaded view (Setup). Both paths find
 * the placeholder, ask the view factory for a result, size the view's content to the placeholder's
 * bounding rect, attach it with scaling and register the content with the binding context as a
 * manageable view for the component. A missing placeholder or an incomplete factory result is
 * reported through the error handler with one shared error code, and the container is left
 * untouched.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.StyledUi.Components;
using BB.Features.FeaturedSystem.Modules.StyledUi.Preloading;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Scene.V3;


namespace BB.Features.FeaturedSystem.Modules.StyledUi.Views
{
    public class StyledUiComponentPresenter : IStyledUiComponentPresenter
    {
        /// <summary>
        /// Used for every failure report from this presenter, so the two failure kinds differ only
        /// in their message text.
        /// </summary>
        private const int CreateStyledUiComponentFailureErrorCode = 15859;

        private readonly IErrorHandler _errorHandler;
        private readonly StyleUi.IStyleUiViewFactory _styleUiViewFactory;

        public StyledUiComponentPresenter(IErrorHandler errorHandler, StyleUi.IStyleUiViewFactory styleUiViewFactory)
        {
            _errorHandler = errorHandler;
            _styleUiViewFactory = styleUiViewFactory;
        }

        public async Task PresentAsync(AbstractNode containerNode, StyledUiComponent styledUiComponent, IComponentsBindingContext bindingContext, CancellationToken token)
        {
            // The placeholder is the only attachment point; without it nothing is created and the
            // method returns after reporting.
            var fsContainerNode = containerNode.FindById<ContainerNode>("mc_placeholder");
            if (fsContainerNode == null)
            {
                _errorHandler.Handle(new ReportableError(CreateStyledUiComponentFailureErrorCode, "StyledUiComponent should have mc_placeholder").WithErrorContext(FeatureComponentErrorContext.CreateFromModel(styledUiComponent)));
                return;
            }
            
            var createUiResult = await _styleUiViewFactory.CreateViewAsync(styledUiComponent.StyleUiModel, token);

            // Checked after the await because the factory can still finish: a completed view is
            // disposed rather than attached, and no error is reported for a cancelled call.
            if (token.IsCancellationRequested)
            {
                createUiResult.DisposeIfCompleted();
                return;
            }
            
            if (createUiResult.IsCompleted)
            {
                var styleUiView = createUiResult.Result;
                // The rect is copied before AddWithScaling so the view's content covers the
                // placeholder's area.
                styleUiView.Content.BoundingRect = fsContainerNode.BoundingRect;
                fsContainerNode.AddWithScaling(styleUiView);
                bindingContext.AddManageableView(styleUiView.Content, styledUiComponent);
            }
            else
            {
                _errorHandler.Handle(new ReportableError(CreateStyledUiComponentFailureErrorCode, "StyledUiComponent cannot create style UI").WithErrorContext(FeatureComponentErrorContext.CreateFromModel(styledUiComponent)));
            }
        }

        /// <summary>
        /// Synchronous counterpart of PresentAsync for the preloading path; it takes the view from
        /// CreatePreloadedView instead of building it, so there is no await and no cancellation
        /// step.
        /// </summary>
        public void Setup(AbstractNode containerNode, PreloadStyledUiComponentModel preloadComponent, IComponentsBindingContext bindingContext)
        {
            var styledUiComponent = preloadComponent.StyledUiComponent;
            var fsContainerNode = containerNode.FindById<ContainerNode>("mc_placeholder");
            if (fsContainerNode == null)
            {
                HandleError("StyledUiComponent should have mc_placeholder", styledUiComponent);
                return;
            }
            
            var createUiResult = _styleUiViewFactory.CreatePreloadedView(styledUiComponent.StyleUiModel);
            
            if (createUiResult.IsCompleted)
            {
                var styleUiView = createUiResult.Result;
                styleUiView.Content.BoundingRect = fsContainerNode.BoundingRect;
                fsContainerNode.AddWithScaling(styleUiView);
                bindingContext.AddManageableView(styleUiView.Content, styledUiComponent);
            }
            else
            {
                HandleError("StyledUiComponent cannot create style UI", styledUiComponent);
            }
        }

        private void HandleError(string errorMessage, StyledUiComponent component)
        {
            _errorHandler.Handle(new ReportableError(CreateStyledUiComponentFailureErrorCode, errorMessage).WithErrorContext(FeatureComponentErrorContext.CreateFromModel(component)));
        }
    }
}
