using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.App.Login.Views.Login
{
    using IContentLoadContext = Monosyne.Scene.V3.IContentLoadContext;

    public partial class LoginView
    {
        private void Login_switch_LoginTwoOptions()
        {
            _login_switch.StateMachine.SendEvent("login_two_options");
        }

        private Task Login_switch_LoginTwoOptions_Async()
        {
            return SendEventAsync(_login_switch, "login_two_options");
        }

        private void Login_switch_LoginOne()
        {
            _login_switch.StateMachine.SendEvent("login_one");
        }

        private Task Login_switch_LoginOne_Async()
        {
            return SendEventAsync(_login_switch, "login_one");
        }

        private void Login_switch_Login()
        {
            _login_switch.StateMachine.SendEvent("login");
        }

        private Task Login_switch_Login_Async()
        {
            return SendEventAsync(_login_switch, "login");
        }

        private void Connect_btn_Up()
        {
            _connect_btn.StateMachine.SendEvent("up");
        }

        private Task Connect_btn_Up_Async()
        {
            return SendEventAsync(_connect_btn, "up");
        }

        private void Play_as_guest_btn_Up()
        {
            _play_as_guest_btn.StateMachine.SendEvent("up");
        }

        private Task Play_as_guest_btn_Up_Async()
        {
            return SendEventAsync(_play_as_guest_btn, "up");
        }

        private void Ribbon_btn_Up()
        {
            _ribbon_btn.StateMachine.SendEvent("up");
        }

        private Task Ribbon_btn_Up_Async()
        {
            return SendEventAsync(_ribbon_btn, "up");
        }

        private void Ribbon_btn_Appear()
        {
            _ribbon_btn.StateMachine.SendEvent("appear");
        }

        private Task Ribbon_btn_Appear_Async()
        {
            return SendEventAsync(_ribbon_btn, "appear");
        }

        private void Ribbon_btn_Hide()
        {
            _ribbon_btn.StateMachine.SendEvent("hide");
        }

        private Task Ribbon_btn_Hide_Async()
        {
            return SendEventAsync(_ribbon_btn, "hide");
        }

        private void Play_as_guest_btn_one_Up()
        {
            _play_as_guest_btn_one.StateMachine.SendEvent("up");
        }

        private Task Play_as_guest_btn_one_Up_Async()
        {
            return SendEventAsync(_play_as_guest_btn_one, "up");
        }

        private void Play_as_guest_btn_one_Hide()
        {
            _play_as_guest_btn_one.StateMachine.SendEvent("hide");
        }

        private Task Play_as_guest_btn_one_Hide_Async()
        {
            return SendEventAsync(_play_as_guest_btn_one, "hide");
        }

        private void Play_as_guest_btn_one_Appear()
        {
            _play_as_guest_btn_one.StateMachine.SendEvent("appear");
        }

        private Task Play_as_guest_btn_one_Appear_Async()
        {
            return SendEventAsync(_play_as_guest_btn_one, "appear");
        }

        private void Play_as_guest_btn_one_Empty()
        {
            _play_as_guest_btn_one.StateMachine.SendEvent("empty");
        }

        private Task Play_as_guest_btn_one_Empty_Async()
        {
            return SendEventAsync(_play_as_guest_btn_one, "empty");
        }

        private void Oneconnect_Up()
        {
            _oneconnect.StateMachine.SendEvent("up");
        }

        private Task Oneconnect_Up_Async()
        {
            return SendEventAsync(_oneconnect, "up");
        }

        private void Oneconnect_Hide()
        {
            _oneconnect.StateMachine.SendEvent("hide");
        }

        private Task Oneconnect_Hide_Async()
        {
            return SendEventAsync(_oneconnect, "hide");
        }

        private void Oneconnect_Appear()
        {
            _oneconnect.StateMachine.SendEvent("appear");
        }

        private Task Oneconnect_Appear_Async()
        {
            return SendEventAsync(_oneconnect, "appear");
        }

        private void Oneconnect_Empty()
        {
            _oneconnect.StateMachine.SendEvent("empty");
        }

        private Task Oneconnect_Empty_Async()
        {
            return SendEventAsync(_oneconnect, "empty");
        }

        private void Banner_info_button_Empty()
        {
            _banner_info_button.StateMachine.SendEvent("empty");
        }

        private Task Banner_info_button_Empty_Async()
        {
            return SendEventAsync(_banner_info_button, "empty");
        }

        private void Banner_info_button_Appear()
        {
            _banner_info_button.StateMachine.SendEvent("appear");
        }

        private Task Banner_info_button_Appear_Async()
        {
            return SendEventAsync(_banner_info_button, "appear");
        }

        private void Banner_info_button_Up()
        {
            _banner_info_button.StateMachine.SendEvent("up");
        }

        private Task Banner_info_button_Up_Async()
        {
            return SendEventAsync(_banner_info_button, "up");
        }

        private void Banner_info_button_Hide()
        {
            _banner_info_button.StateMachine.SendEvent("hide");
        }

        private Task Banner_info_button_Hide_Async()
        {
            return SendEventAsync(_banner_info_button, "hide");
        }

        private void X_btn_Empty()
        {
            _x_btn.StateMachine.SendEvent("empty");
        }

        private Task X_btn_Empty_Async()
        {
            return SendEventAsync(_x_btn, "empty");
        }

        private void X_btn_Appear()
        {
            _x_btn.StateMachine.SendEvent("appear");
        }

        private Task X_btn_Appear_Async()
        {
            return SendEventAsync(_x_btn, "appear");
        }

        private void X_btn_Up()
        {
            _x_btn.StateMachine.SendEvent("up");
        }

        private Task X_btn_Up_Async()
        {
            return SendEventAsync(_x_btn, "up");
        }

        private void X_btn_Hide()
        {
            _x_btn.StateMachine.SendEvent("hide");
        }

        private Task X_btn_Hide_Async()
        {
            return SendEventAsync(_x_btn, "hide");
        }

        private void Facebook_connect_one_Up()
        {
            _facebook_connect_one.StateMachine.SendEvent("up");
        }

        private Task Facebook_connect_one_Up_Async()
        {
            return SendEventAsync(_facebook_connect_one, "up");
        }

        private void Facebook_connect_Up()
        {
            _facebook_connect.StateMachine.SendEvent("up");
        }

        private Task Facebook_connect_Up_Async()
        {
            return SendEventAsync(_facebook_connect, "up");
        }

        protected override void InitializeComponents()
        {
            #region  UI_context
            _login_switch = _rootNode.FindById<ControlNode>("login_switch");
            _connect_btn = _login_switch.FindById<ButtonNode>("connect_btn");
            _play_as_guest_btn = _login_switch.FindById<ButtonNode>("play_as_guest_btn");
            _ribbon_btn = _login_switch.FindById<ButtonNode>("ribbon_btn");
            _play_as_guest_btn_one = _login_switch.FindById<ButtonNode>("play_as_guest_btn_one");
            _oneconnect = _login_switch.FindById<ButtonNode>("oneconnect");
            _banner_info_button = _login_switch.FindById<ButtonNode>("banner_info_button");
            _x_btn = _login_switch.FindById<ButtonNode>("x_btn");
            _facebook_connect_one = _login_switch.FindById<ButtonNode>("facebook_connect_one");
            _facebook_connect = _login_switch.FindById<ButtonNode>("facebook_connect");
            _banner = _banner_info_button.FindById<ContainerNode>("banner");
            _connect_btn_btn_text = _connect_btn.FindById<BitmapTextNode>("btn_text");
            _play_as_guest_btn_btn_text = _play_as_guest_btn.FindById<BitmapTextNode>("btn_text");
            #endregion  UI_context

            base.InitializeComponents();
        }

    }
}
