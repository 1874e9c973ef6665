using BB.App.Facelift.UserInterface.Options;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Widgets
{
    /// <summary>
    /// Opens the options screen when the menu widget is clicked. The click handler is attached in
    /// OnStart and detached in OnStop.
    /// </summary>
    internal class OptionsWidgetController : ControllerBase
    {
        private readonly IMenuWidgetComponent _component;
        private readonly IOpenOptionsCommand _openOptionsCommand;

        public OptionsWidgetController(
            IMenuWidgetComponent component,
            IOpenOptionsCommand openOptionsCommand)
        {
            _component = component;
            _openOptionsCommand = openOptionsCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _component.Clicked += OnClicked;
        }

        protected override void OnStop()
        {
            _component.Clicked -= OnClicked;
        }

        protected override void OnDispose()
        {
        }

        private async void OnClicked()
        {
            // The controller's stop token goes to the command along with this controller as owner.
            await _openOptionsCommand.ExecuteAsync(this, StopToken);
        }
    }
}
