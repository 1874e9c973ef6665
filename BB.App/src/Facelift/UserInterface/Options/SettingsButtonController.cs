/*
 * Opens the settings popup as a child controller, either from a click on the General tab or from
 * the shared open-settings event on the tab that event carries. The click handler and the event
 * subscription exist only between OnStart and OnStop, so requests raised while this controller is
 * stopped are not handled here.
 */
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Commands;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Options
{
	internal class SettingsButtonController : ControllerBase
	{
		private readonly ISettingsButtonComponent _component;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly FaceliftOptionsEventsAggregator _optionsEventsAggregator;

		public SettingsButtonController(ISettingsButtonComponent component, ICreateControllerCommand createControllerCommand, FaceliftOptionsEventsAggregator optionsEventsAggregator)
		{
			_component = component;
			_createControllerCommand = createControllerCommand;
			_optionsEventsAggregator = optionsEventsAggregator;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{}

		protected override void OnStart()
		{
			_component.Clicked += OnClicked;
			_optionsEventsAggregator.OpenSettingsRequestedEvent.Subscribe(OpenSettingsAsync);
		}

		protected override void OnStop()
		{
			_component.Clicked -= OnClicked;
			_optionsEventsAggregator.OpenSettingsRequestedEvent.Unsubscribe(OpenSettingsAsync);
		}

		protected override void OnDispose()
		{}

		private async void OnClicked()
		{
			await OpenSettingsAsync();
		}

		/// <summary>
		/// The default General tab serves the click path, while the event supplies its own tab. The
		/// creation task is returned so callers can await the popup.
		/// </summary>
		private Task OpenSettingsAsync(FaceliftSettingsPopupTabs initialPopupTab = FaceliftSettingsPopupTabs.General)
		{
			return ViewContext.ExecuteInChildAsync(childContext => _createControllerCommand.CreateAndAddControllerAsync<SettingsPopupController, FaceliftSettingsPopupTabs, Monosyne.Unit>(this, initialPopupTab, viewContext: childContext));
		}
	}
}
