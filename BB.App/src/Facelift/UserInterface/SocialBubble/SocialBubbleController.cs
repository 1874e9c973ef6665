/*
 * Shows a social bubble on the canvas. A click plays a burst, runs the feature trigger with social
 * login and then bubbles again. OnStart loads the view asynchronously, arranges it, starts the
 * bubble, hands the view's control to a child SocialBubbleFloatController, subscribes to clicks
 * and adds the view to the canvas. OnStop undoes the subscription and the canvas entry. The view
 * field is set only after a load that was neither cancelled nor outlived by a stop, so OnStop also
 * copes with a stop that comes before loading finishes.
 */
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.SocialBubble.Views;
using BB.App.Facelift.UserInterface.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using Core;

namespace BB.App.Facelift.UserInterface.SocialBubble
{
	internal class SocialBubbleController : ControllerBase
	{
		private readonly IUserInterfaceViewFactory _viewFactory;
		private readonly IUserInterfaceLayoutManager _layoutManager;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
		private readonly IOverlayFactory _overlayFactory;

		private ISocialBubbleView _view;

		public SocialBubbleController
		(
			IUserInterfaceViewFactory viewFactory,
			IUserInterfaceLayoutManager layoutManager,
			ICreateControllerCommand createControllerCommand,
			ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
			IOverlayFactory overlayFactory
		)
		{
			_viewFactory = viewFactory;
			_layoutManager = layoutManager;
			_createControllerCommand = createControllerCommand;
			_triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
			_overlayFactory = overlayFactory;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
		}

		protected override async void OnStart()
		{
			// OnStart is async void, so everything after this await runs after OnStart has already
			// returned. The stop-token check covers a stop that happened during the load.
			var viewResult = await _viewFactory.CreateSocialBubbleAsync(StopToken);

			if (viewResult.IsCancelled || StopToken.IsCancellationRequested)
			{
				return;
			}

			_view = viewResult.Result;

			_layoutManager.Arrange(_view);
			_view.Control.Bubble();

			// The float controller is created before the click handler is attached and before the
			// view joins the canvas.
			_createControllerCommand.CreateAndAddController<SocialBubbleFloatController, ISocialBubbleControl>(this, _view.Control);

			_view.Clicked += OnClicked;

			Canvas.AddChild(_view);
		}

		protected override void OnStop()
		{
			if (_view != null)
			{
				_view.Clicked -= OnClicked;
				Canvas.RemoveChild(_view);
				_view = null;
			}
		}

		protected override void OnDispose()
		{
		}

		private async void OnClicked()
		{
			// The overlay stays up for the whole click sequence and is disposed when the block
			// ends, including on both early returns.
			using (_overlayFactory.Show(_layoutManager.PopupViewContext, OverlaySettings.InvisibleOverlay))
			{
				// The token is captured once, so both checks after the awaits test the same stop
				// signal. After a stop, OnStop may already have set _view to null, so returning
				// before touching the view matters.
				var token = StopToken;

				await _view.Control.BurstAsync(token);

				if (token.IsCancellationRequested)
				{
					return;
				}

				await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(this, PredefinedTriggeringParams.SocialBubbleFeature, LoginSource.SocialBubble);

				if (token.IsCancellationRequested)
				{
					return;
				}

				// The bubble animation restarts only when neither await was interrupted by a stop.
				_view.Control.Bubble();
			}
		}
	}
}
