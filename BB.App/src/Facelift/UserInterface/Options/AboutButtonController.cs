/*
 * Opens the About popup when a button component is clicked: the controller subscribes to the
 * component's Clicked event while it runs and, on each click, runs the open-popup command inside a
 * child view context, passing the controller's stop token so the command can be cancelled along
 * with the controller.
 */
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Options
{
    internal class AboutButtonController : ControllerBase
    {
        private readonly IAboutButtonComponent _component;
        private readonly IFaceliftOpenAboutPopupCommand _openAboutPopupCommand;

        public AboutButtonController(IAboutButtonComponent component,
            IFaceliftOpenAboutPopupCommand openAboutPopupCommand)
        {
            _component = component;
            _openAboutPopupCommand = openAboutPopupCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Subscribing in OnStart and unsubscribing in OnStop keeps clicks from reaching the
            // command while the controller is stopped.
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
            await ViewContext.ExecuteInChildAsync(childContext => _openAboutPopupCommand.ExecuteAsync(childContext, StopToken));
        }
    }
}
