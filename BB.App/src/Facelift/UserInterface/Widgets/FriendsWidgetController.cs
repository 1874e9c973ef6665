/*
 * Opens the friends center when the friends widget is clicked. It uses the layout manager's popup
 * view context and hands over the component's gift center button. The click subscription lives
 * from OnStart to OnStop.
 */
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.App.Panels.Side.Friends.FriendsCenter;
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class FriendsWidgetController : ControllerBase
    {
        private readonly IFriendsWidgetComponent _component;
        private readonly IUserInterfaceLayoutManager _interfaceLayout;
        private readonly IOpenFriendsCenterCommand _openFriendsCenterCommand;

        public FriendsWidgetController(IFriendsWidgetComponent component,
                                       IUserInterfaceLayoutManager interfaceLayout,
                                       IOpenFriendsCenterCommand openFriendsCenterCommand)
        {
            _component = component;
            _interfaceLayout = interfaceLayout;
            _openFriendsCenterCommand = openFriendsCenterCommand;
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
            // The command expects a task that yields a button node. The button is already known,
            // so it is wrapped in a completed task. The explicit cast fixes the task's type
            // argument, because Task of a derived type does not convert to Task of
            // AbstractButtonNode.
            Task<Monosyne.Scene.V3.Widgets.AbstractButtonNode> hiddenCenterSideButtonTask = Task.FromResult((Monosyne.Scene.V3.Widgets.AbstractButtonNode)_component.GiftCenterButton);
            // The popup view context is taken from the layout manager, not from this controller.
            // The friends center therefore opens in the shared popup layer.
            await _openFriendsCenterCommand.ExecuteAsync(this, false, _interfaceLayout.PopupViewContext, hiddenCenterSideButtonTask);
        }
    }
}
