/*
 * Button controller that opens the community popup in a child view context on each click; the
 * click handler is attached in OnStart and detached in OnStop, so clicks are handled only while
 * the controller runs.
 */
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class FollowUsButtonController : ControllerBase
	{
		private readonly IFollowUsButtonComponent _component;
		private readonly IFaceliftOpenCommunityPopupCommand _openCommunityPopupCommand;

		public FollowUsButtonController(IFollowUsButtonComponent component, IFaceliftOpenCommunityPopupCommand openCommunityPopupCommand)
		{
			_component = component;
			_openCommunityPopupCommand = openCommunityPopupCommand;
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

		/// <summary>
		/// Uses async void because it is an event handler. The command receives this controller as
		/// its owner, plus the child context that ExecuteInChildAsync supplies.
		/// </summary>
		private async void OnClicked()
		{
			await ViewContext.ExecuteInChildAsync(childContext => _openCommunityPopupCommand.ExecuteAsync(this, childContext));
		}
	}
}
