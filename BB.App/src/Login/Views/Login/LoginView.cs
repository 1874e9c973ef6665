/*
 * Login screen view bound to login.object. The constructor wires the buttons to four events: the
 * banner button and both Facebook buttons raise FacebookClicked, and both guest buttons raise
 * GuestClicked. WithOneConnect and WithConnectSubmenu choose the layout by sending the login
 * switch's state machine an event. The ribbon and X buttons toggle the banner area between two
 * states.
 */
using System;
using Monosyne.Core.Base;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using Monosyne.Content;//UI_context
using BB.Assets;
using Monosyne.Fsm;

namespace BB.App.Login.Views.Login
{
    [SceneResource("builtin/init", "login.object")]
    public partial class LoginView : UiControl, ILoginView
    {
        private ControlNode _login_switch;
        private ButtonNode _connect_btn;
        private ButtonNode _play_as_guest_btn;
        private ButtonNode _ribbon_btn;
        private ButtonNode _play_as_guest_btn_one;
        private ButtonNode _oneconnect;
        private ButtonNode _banner_info_button;
        private ButtonNode _x_btn;
        private ButtonNode _facebook_connect_one;
        private ButtonNode _facebook_connect;
        private ContainerNode _banner;
        private BitmapTextNode _connect_btn_btn_text;
        private BitmapTextNode _play_as_guest_btn_btn_text;

        /// <summary>
        /// Each event starts with a no-op handler, so the constructor's lambdas can raise it
        /// without a null check.
        /// </summary>
        public event Action GuestClicked = () => { };
        public event Action FacebookClicked = () => { };
        public event Action OneConnectClicked = () => { };
        public event Action ConnectClicked = () => { };

        public LoginView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _ribbon_btn.Clicked += OnRibbonClicked;
            _x_btn.Clicked += OnXClicked;

            _banner_info_button.Clicked += () => FacebookClicked();
            _facebook_connect.Clicked += () => FacebookClicked();
            _facebook_connect_one.Clicked += () => FacebookClicked();

            _play_as_guest_btn.Clicked += () => GuestClicked();
            _play_as_guest_btn_one.Clicked += () => GuestClicked();

            _oneconnect.Clicked += () => OneConnectClicked();
            _connect_btn.Clicked += () => ConnectClicked();
        }

        public void WithOneConnect()
        {
            Login_switch_LoginOne();
        }

        public void WithConnectSubmenu()
        {
            Login_switch_LoginTwoOptions();
        }

        /// <summary>
        /// Opens the banner: it hides the ribbon and the single guest button, then shows the banner
        /// info button and the X button. OnXClicked reverses each of these four steps.
        /// </summary>
        private void OnRibbonClicked()
        {
            Ribbon_btn_Hide();
            Banner_info_button_Appear();
            X_btn_Appear();
            Play_as_guest_btn_one_Hide();
        }

        private void OnXClicked()
        {
            Ribbon_btn_Appear();
            Banner_info_button_Hide();
            X_btn_Hide();
            Play_as_guest_btn_one_Appear();
        }
    }
}
