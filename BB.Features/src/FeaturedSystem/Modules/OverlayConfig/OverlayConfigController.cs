/*
 * Shows a feature's overlay view inside a fade node on the game canvas and positions it from the
 * feature's OverlayConfig component. PrepareViewToShowAsync loads the view body that ShowViewAsync
 * later needs. ShowViewAsync decorates that body, attaches it under the fade node and only then
 * applies the settings. The settings also decide, through _canBeClosed, whether Continue is passed
 * on to the base class. OnStop detaches the node from the canvas and OnDispose releases it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Modules.OverlayConfig.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.ScreenTracking;
using Core;
using Monosyne.Scene.V3;
using OverlayConfigAlign = BB.Features.FeaturedSystem.Modules.OverlayConfig.Components.OverlayConfigAlign;

namespace BB.Features.FeaturedSystem.Modules.OverlayConfig
{
    public class OverlayConfigController : FeatureControllerBase
    {
        private readonly IFeaturedViewProvider _featuredViewProvider;
        private FadeNode _viewNode;
        private IContentView _viewBody;

        /// <summary>
        /// Stays true when the feature has no OverlayConfig component, so Continue then behaves
        /// exactly as in the base class.
        /// </summary>
        private bool _canBeClosed = true;

        public OverlayConfigController(FeatureControllerParameters parameters, IComponentsBinder binder,
                                       IFeaturedViewProvider featuredViewProvider, IFeatureWorkflowProcessor featureWorkflowProcessor,
                                       IScreenTracker screenTracker, IActionsBinder actionsBinder, Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory)
            : base(parameters, binder, featureWorkflowProcessor, screenTracker, actionsBinder, bindingErrorHandlerFactory)
        {
            _featuredViewProvider = featuredViewProvider;
        }

        /// <summary>
        /// The fade starts at 1 and is replaced by the component's BackgroundOpacity once the view
        /// has been shown.
        /// </summary>
        protected override void OnInitialize() => _viewNode = new FadeNode(Canvas.Game, 1f);

        protected override async Task<bool> PrepareViewToShowAsync()
        {
            var viewResult = await _featuredViewProvider.GetAsync(Feature.RenderingModel, StopToken);

            // A cancelled load cancels the feature, leaves _viewBody unset and returns false.
            if (viewResult.IsCancelled)
            {
                Cancel();
                return false;
            }

            _viewBody = viewResult.Result;

            return true;
        }

        protected override async Task ShowViewAsync()
        {
            // wait until decoration ready to show
            await DecorateAsync(_viewBody, StopToken);

            _viewNode.AddChild(_viewBody);
            Canvas.AddChild(_viewNode);

            // Runs after decoration and attachment, so centering uses the content's bounding rect
            // as it stands at that point.
            TrySetViewSettings(_viewBody);
        }

        protected override IContentView GetView() => _viewBody;

        protected override void OnStop() => Canvas.RemoveChild(_viewNode);

        protected override void OnDispose() => _viewNode.Dispose();

        public override void Continue()
        {
            // Ignores Continue while the overlay is configured as not closable, so the feature
            // cannot be advanced this way.
            if (!_canBeClosed)
            {
                return;
            }
            base.Continue();
        }

        private void TrySetViewSettings(IContentView viewBody)
        {
            // Takes the first OverlayConfig component. Without one, the default position, fade and
            // closability stay untouched.
            var component = Feature.Components.FirstOrDefault(x => x.Type == ComponentType.OverlayConfig) as OverlayConfigComponent;

            if (component == null)
            {
                return;
            }

            var transformModel = viewBody.Content.TransformModel;
            _canBeClosed = component.CanBeClosed;
            _viewNode.Fade = component.BackgroundOpacity;

            switch (component.Align)
            {
                // Centers by subtracting half the content size from the projection midpoint. For
                // example, a midpoint of (640, 360) and a 200x100 rect give the position (540,
                // 310).
                case OverlayConfigAlign.Center:
                    var groundProjectionSize = Canvas.Game.GetCurrentProjection();
                    var screenPoint = groundProjectionSize.GetMidpoint();

                    transformModel.PositionX = screenPoint.X - viewBody.Content.BoundingRect.Width / 2f;
                    transformModel.PositionY = screenPoint.Y - viewBody.Content.BoundingRect.Height / 2f;
                    break;

                // TopLeft ignores the content size and uses the paddings directly as the offset
                // from the origin.
                case OverlayConfigAlign.TopLeft:
                    transformModel.PositionX = component.HorizontalPadding;
                    transformModel.PositionY = component.VerticalPadding;
                    break;
            }
        }
    }
}
