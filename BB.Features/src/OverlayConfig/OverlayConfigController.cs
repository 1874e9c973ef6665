/*
 * Runs an overlay feature's lifecycle. Initialization creates a fade node on the game canvas.
 * Preparing fetches the content view for the feature's rendering model and cancels the feature if
 * that fetch was cancelled. Showing decorates the view, puts it under the fade node, adds the node
 * to the canvas and then applies the OverlayConfig component's settings. Stopping removes the node
 * from the canvas and disposing releases it. The component's CanBeClosed flag is kept so Continue
 * can be ignored while the overlay must stay open.
 */
using BB.Assets;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.ScreenTracking;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.OverlayConfig
{
	public class OverlayConfigController : FeatureControllerBase
	{
		private readonly IFeaturedViewProvider _featuredViewProvider;

		private FadeNode _viewNode;
		private IContentView _viewBody;

		/// <summary>
		/// Starts true so Continue works when the feature has no OverlayConfig component and the
		/// settings step returns early.
		/// </summary>
		private bool _canBeClosed = true;

		public OverlayConfigController(
			FeatureControllerParameters parameters,
			IComponentsBinder binder,
			IFeaturedViewProvider featuredViewProvider,
			IFeatureWorkflowProcessor featureWorkflowProcessor,
			IScreenTracker screenTracker,
			IActionsBinder actionsBinder,
			Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory) :
			base(parameters, binder, featureWorkflowProcessor, screenTracker, actionsBinder, bindingErrorHandlerFactory)
		{
			_featuredViewProvider = featuredViewProvider;
		}

		protected override void OnInitialize()
		{
			// Opacity 1.0 is only the starting value; BackgroundOpacity from the component
			// replaces it when the view is shown.
			_viewNode = new FadeNode(Canvas.Game, 1.0f);
		}

		protected override async Task<bool> PrepareViewToShowAsync()
		{
			var result = await _featuredViewProvider.GetAsync(Feature.RenderingModel, StopToken);
			if (result.IsCancelled)
			{
				Cancel();
				// Returning false tells the base class not to proceed to ShowViewAsync, so
				// _viewBody stays unset.
				return false;
			}

			_viewBody = result.Result;

			return true;
		}

		protected override async Task ShowViewAsync()
		{
			await DecorateAsync(_viewBody, StopToken);

			_viewNode.AddChild(_viewBody);
			Canvas.AddChild(_viewNode);

			TrySetViewSettings(_viewBody);
		}

		protected override IContentView GetView()
		{
			return _viewBody;
		}

		protected override void OnStop()
		{
			Canvas.RemoveChild(_viewNode);
		}

		protected override void OnDispose()
		{
			_viewNode.Dispose();
		}

		public override void Continue()
		{
			// While the component forbids closing, Continue does nothing, so the feature cannot
			// advance past the overlay.
			if (!_canBeClosed)
			{
				return;
			}

			base.Continue();
		}

		private void TrySetViewSettings(IContentView viewBody)
		{
			// Without an OverlayConfig component the view keeps its own position, full fade and
			// closability.
			if (!(Feature.Components.FirstOrDefault(x => x.Type == ComponentType.OverlayConfig) is OverlayConfigComponent overlayConfigComponent))
			{
				return;
			}

			var transformModel = viewBody.Content.TransformModel;
			_canBeClosed = overlayConfigComponent.CanBeClosed;
			_viewNode.Fade = overlayConfigComponent.BackgroundOpacity;

			switch (overlayConfigComponent.Align)
			{
				case OverlayConfigAlign.Center:
					// Centers the content on the projection midpoint: with midpoint (640, 360) and
					// content 200x100, the position becomes (540, 310).
					var midpoint = Canvas.Game.GetCurrentProjection().GetMidpoint();
					transformModel.PositionX = midpoint.X - viewBody.Content.BoundingRect.Width / 2f;
					transformModel.PositionY = midpoint.Y - viewBody.Content.BoundingRect.Height / 2f;
					break;
				case OverlayConfigAlign.TopLeft:
					// TopLeft offsets the content by the paddings; any other Align value leaves
					// the transform untouched.
					transformModel.PositionX = overlayConfigComponent.HorizontalPadding;
					transformModel.PositionY = overlayConfigComponent.VerticalPadding;
					break;
			}
		}
	}
}
