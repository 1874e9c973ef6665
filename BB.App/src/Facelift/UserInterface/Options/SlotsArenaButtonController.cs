/*
 * Button controller that opens the slots arena under an invisible overlay, handling clicks only
 * between OnStart and OnStop.
 */
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Controllers;
using BB.Features.Facelift.SlotsArena;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class SlotsArenaButtonController : ControllerBase
	{
		private readonly ISlotsArenaButtonComponent _component;
		private readonly IOpenSlotsArenaCommand _openSlotsArenaCommand;
		private readonly IOverlayFactory _overlayFactory;

		public SlotsArenaButtonController(ISlotsArenaButtonComponent component, IOpenSlotsArenaCommand openSlotsArenaCommand, IOverlayFactory overlayFactory)
		{
			_component = component;
			_openSlotsArenaCommand = openSlotsArenaCommand;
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
			// The command receives Parent and Parent.StopToken, so the parent controller, not this
			// button, owns the arena and can cancel it. The overlay and the child context are
			// disposed only after the command's task completes.
			using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
			using (var childViewContext = ViewContext.CreateChild())
				await _openSlotsArenaCommand.ExecuteAsync(Parent, childViewContext, Parent.StopToken);
		}
	}
}
