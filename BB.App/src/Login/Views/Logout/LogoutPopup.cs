using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System.Threading.Tasks;
using BB.App.Login.Views.Logout;

namespace BB.App.Login.Views.Logout
{
    /// <summary>
    /// Logout confirmation popup. Logout and Resume close it with their results.
    /// </summary>
    [SceneResource("builtin/features/popups/shared/logout", "scene.object")]
    public class LogoutPopup : Popup<LogoutPopupResult>, ILogoutPopup
    {
        /// <summary>
        /// Handlers attach to fields set in InitializeComponents, so that must have run during base
        /// construction.
        /// </summary>
        public LogoutPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _logout_generic.Clicked += () => DoClose(LogoutPopupResult.Logout);
            _resume.Clicked += () => DoClose(LogoutPopupResult.Resume);

            // Enter maps to Logout, not Resume, when the keyboard setting is on.
            _logout_generic.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        #region PrototypesCustomButtonsMethods_Logout_SwitchNode
        /// <summary>
        /// Defines custom logout method for logout_switch container node.
        /// </summary>
        private void Logout_switch_Logout()
        {
            // Sends "logout" to the logout_switch container's state machine, which is expected to
            // define that event.
            _logout_switch.StateMachine.SendEvent("logout");
        }
        /// <summary>
        /// Defines custom logout method for logout_switch container node.
        /// </summary>
        private Task Logout_switch_Logout_Async()
        {
            return SendEventAsync(_logout_switch, "logout");
        }
        #endregion 

        #region PrototypesCustomButtonsMethods_Logout_SwitchNode
        /// <summary>
        /// Defines custom logout_hide method for logout_switch container node.
        /// </summary>
        private void Logout_switch_LogoutHide()
        {
            // Sends "logout_hide" to the same container. The event name must match its state
            // machine.
            _logout_switch.StateMachine.SendEvent("logout_hide");
        }
        /// <summary>
        /// Defines custom logout_hide method for logout_switch container node.
        /// </summary>
        private Task Logout_switch_LogoutHide_Async()
        {
            return SendEventAsync(_logout_switch, "logout_hide");
        }
        #endregion 

        #region PrototypesCustomButtonsMethods_Card_Black_BtnNode
        /// <summary>
        /// Defines custom up method for card_black_btn button node.
        /// </summary>
        private void Card_black_btn_Up()
        {
            // The card_black_btn button is found and can be driven here, but has no click handler
            // in this class.
            _card_black_btn.StateMachine.SendEvent("up");
        }
        /// <summary>
        /// Defines custom up method for card_black_btn button node.
        /// </summary>
        private Task Card_black_btn_Up_Async()
        {
            return SendEventAsync(_card_black_btn, "up");
        }
        #endregion 

        #region PrototypesCustomButtonsMethods_ResumeNode
        /// <summary>
        /// Defines custom up method for resume button node.
        /// </summary>
        private void Resume_Up()
        {
            _resume.StateMachine.SendEvent("up");
        }
        /// <summary>
        /// Defines custom up method for resume button node.
        /// </summary>
        private Task Resume_Up_Async()
        {
            return SendEventAsync(_resume, "up");
        }
        #endregion 

        #region PrototypesCustomButtonsMethods_Logout_GenericNode
        /// <summary>
        /// Defines custom up method for logout_generic button node.
        /// </summary>
        private void Logout_generic_Up()
        {
            _logout_generic.StateMachine.SendEvent("up");
        }
        /// <summary>
        /// Defines custom up method for logout_generic button node.
        /// </summary>
        private Task Logout_generic_Up_Async()
        {
            return SendEventAsync(_logout_generic, "up");
        }
        #endregion 

        #region PrototypesCustomButtonsMethods_Logout_GenericNode
        /// <summary>
        /// Defines custom dis method for logout_generic button node.
        /// </summary>
        private void Logout_generic_Dis()
        {
            // "dis" drives the logout button's disabled state through its state machine.
            _logout_generic.StateMachine.SendEvent("dis");
        }
        /// <summary>
        /// Defines custom dis method for logout_generic button node.
        /// </summary>
        private Task Logout_generic_Dis_Async()
        {
            return SendEventAsync(_logout_generic, "dis");
        }
        #endregion 

        /// <summary>
        /// Node ids are looked up hierarchically. Most controls sit under logout_switch inside
        /// content_container, and the button text and sound belong to resume, so renaming a parent
        /// in the scene breaks these lookups.
        /// </summary>
        protected override void InitializeComponents()
        {
            _content_container = _rootNode.FindById<ControlNode>("content_container");
            _logout_switch = _content_container.FindById<ControlNode>("logout_switch");
            _card_black_btn = _logout_switch.FindById<ButtonNode>("card_black_btn");
            _resume = _logout_switch.FindById<ButtonNode>("resume");
            _logout_generic = _logout_switch.FindById<ButtonNode>("logout_generic");
            _message = _logout_switch.FindById<MultilineBitmapTextNode>("message");
            _txt_title = _logout_switch.FindById<BitmapTextNode>("txt_title");
            // The btn_text and sound nodes are looked up under resume, not under logout_generic.
            _btn_text = _resume.FindById<BitmapTextNode>("btn_text");

            _mc_sfxButtonSound =  _resume.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
        #region ControlsDeclarations
        private ControlNode _content_container;
        private ControlNode _logout_switch;
        private ButtonNode _card_black_btn;
        private ButtonNode _resume;
        private ButtonNode _logout_generic;
        private MultilineBitmapTextNode _message;
        private BitmapTextNode _txt_title;
        private BitmapTextNode _btn_text;

        private SoundNode _mc_sfxButtonSound;
        #endregion 
    }
}
