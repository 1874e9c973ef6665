/*
 * Button controller that, on each click, creates a login-mode popup controller with itself as
 * parent, inside a fresh child view context.
 */
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Commands;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class SocialConnectButtonController : ControllerBase
	{
		private readonly ISocialConnectButtonComponent _component;
		private readonly ICreateControllerCommand _createControllerCommand;

		public override bool HasFastInitialization => true;
		
		public SocialConnectButtonController(ISocialConnectButtonComponent component, ICreateControllerCommand createControllerCommand)
		{
			_component = component;
			_createControllerCommand = createControllerCommand;
		}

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
			// The child context is disposed once the popup controller's creation task finishes.
			// The click handler is attached only between OnStart and OnStop.
			using (var childViewContext = ViewContext.CreateChild())
			{
				await _createControllerCommand.CreateAndAddControllerAsync<FaceliftLoginModePopupController, Monosyne.Unit>(this, viewContext: childViewContext);
			}
		}
	}
}
