/*
 * Button controller that opens the gift center on its inbox while an invisible overlay covers the
 * current view context. It listens for clicks only between OnStart and OnStop.
 */
using System;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Controllers;
using BB.Features.GiftCenter;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class GiftCenterButtonController : ControllerBase
	{
		private readonly IGiftCenterButtonComponent _component;
		private readonly IOpenGiftCenterCommand _openGiftCenterCommand;
		private readonly IOverlayFactory _overlayFactory;

		public GiftCenterButtonController(IGiftCenterButtonComponent component, IOpenGiftCenterCommand openGiftCenterCommand, IOverlayFactory overlayFactory)
		{
			_component = component;
			_openGiftCenterCommand = openGiftCenterCommand;
			_overlayFactory = overlayFactory;
		}
		
		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{}

		protected override void OnStart()
		{
			_component.Clicked += OnClicked;
		}

		protected override void OnStop()
		{
			_component.Clicked -= OnClicked;
		}

		protected override void OnDispose()
		{}

		private async void OnClicked()
		{
			// The overlay and the child context both stay in place until the command's task
			// finishes, then are disposed in reverse order. Parent, not this button controller, is
			// passed as the owning controller.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
			using (var childViewContext = ViewContext.CreateChild())
				await _openGiftCenterCommand.ExecuteAsync(Parent, GiftCenterOpeningParameters.Inbox, childViewContext);
		}
	}
}
