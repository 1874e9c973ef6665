/*
 * Button controller that opens the support page in a child view context on each click, with the
 * click handler attached only between OnStart and OnStop.
 */
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Controllers;
using BB.Features.Support;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class SupportButtonController : ControllerBase
	{
		private readonly ISupportButtonComponent _component;
		private readonly IOpenSupportPageCommand _openSupportPageCommand;

		public override bool HasFastInitialization => true;

		public SupportButtonController(ISupportButtonComponent component, IOpenSupportPageCommand openSupportPageCommand)
		{
			_component = component;
			_openSupportPageCommand = openSupportPageCommand;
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
			// The child context lives until the command's task completes, and the command can be
			// cancelled through this controller's own StopToken.
			using (var childViewContext = ViewContext.CreateChild())
				await _openSupportPageCommand.ExecuteAsync(childViewContext, StopToken);
		}
	}
}
