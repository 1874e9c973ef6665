using System;
using System.Threading.Tasks;
using Monosyne.Arguments;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Playables;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Sound.Cue;
using Monosyne.Scene.V3.Sound;
using Monosyne.Animation;
using Monosyne.Playables.Generators;
using Monosyne.Scene.Common.Tools;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Tyrano;
using Monosyne.Scene.V3.Wheel;
using BB.Assets;
using PackageAttributes;
using BB.Features.Communication;

// Anchor: usings_end //

namespace BB.Features.Login.Views
{
	/*
	-------------------------------- VIEW DOCUMENTATION ---------------------------------

	FSM expressions:
		Fsm.ScheduledEvent(node, "event", timer) - sends an event to the node with a given timer. The node may be null and is selected by node id otherwise.
		Fsm.DispersedEvent(node, "event", delay) - sends an event to the node with given timer between every per node (equal to "node" in length). The node may be null and is selected by node id otherwise.
		Fsm.RepeatedEvent(node, "event", period) - sends an event to the node with given timer within unlimited repeating loop. The node may be null and is selected by node id otherwise.
		Fsm.RandomEvent(name, min, max) - fires an event with name name within min and max seconds.
		Fsm.ScheduledState(node, "state", delay) - changes state of node to state with a given timer. The node may be null and is selected by node id otherwise.
		Fsm.DispersedState(node, "state", delay) - changes state of node to state with given timer between every per node (equal to "node" in length). The node may be null and is selected by node id otherwise.
		Fsm.RepeatedState(node, "state", period) - changes state of node to state with given timer within unlimited repeating loop. The node may be null and is selected by node id otherwise.
	*/

	/// <summary>
	/// LoginModePopup view model.
	/// </summary>
	[ SceneResource( "builtin/init", "login_options_popup.object" ) ]
    public class LoginModePopup : Popup<Monosyne.Unit>, ILoginModePopup
    {
        /// <summary>
        /// The empty delegate allows raising without a null check. Subscribers receive the mode of
        /// the button that was clicked.
        /// </summary>
        public event Action<LoginMode> LoginModeSelected = delegate {  };
		#region Controls
        private Monosyne.Scene.V3.ControlNode _content_placeholder;
        private Monosyne.Scene.V3.Widgets.ButtonNode _btn_close;
		private Monosyne.Scene.V3.BitmapTextNode _txt_title;
        private Monosyne.Scene.V3.ControlNode _button_block;
        private Monosyne.Scene.V3.ControlNode _guest_lcn_ctrl;
        private Monosyne.Scene.V3.ControlNode _apple_lcn_ctrl;
        private Monosyne.Scene.V3.ControlNode _oc_lcn_ctrl;
        private Monosyne.Scene.V3.ControlNode _fb_lcn_ctrl;
        private Monosyne.Scene.V3.Widgets.ButtonNode _guest_btn;
        private Monosyne.Scene.V3.Widgets.ButtonNode _apple_login_btn;
        private Monosyne.Scene.V3.Widgets.ButtonNode _oneconnect_btn;
        private Monosyne.Scene.V3.Widgets.ButtonNode _facebook_connect_btn;
        
        #endregion

		#region Node fields
		// Anchor: fields //
		#endregion
				
        // Supported triggers of oc_lcn_ctrl: visible, hidden.
		// Supported triggers of fb_lcn_ctrl: visible, hidden.
		// Supported triggers of apple_lcn_ctrl: visible, hidden.
		// Supported triggers of guest_lcn_ctrl: visible, hidden.
        // Supported triggers of facebook_connect_btn: up.
        // Supported triggers of apple_login_btn: up.
        // Supported triggers of guest_btn: up.
        // Supported triggers of oneconnect_btn: up.
        // Supported triggers of dialog: default.
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LoginModePopup"/>.
		/// </summary>
		/// <param name="rootNode">Scene root object.</param>
		///<param name="contentManager">Content Manager.</param>
		public LoginModePopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
            // Anchor: constructor //
            
            _oneconnect_btn.Clicked += () =>
            {
                // Each button maps to exactly one LoginMode. The converter later resolves
                // SocialNetwork into one of the Facebook token types.
                LoginModeSelected(LoginMode.OneConnect);
            };
            _facebook_connect_btn.Clicked += () =>
            {
                LoginModeSelected(LoginMode.SocialNetwork);
            };
            _apple_login_btn.Clicked += () =>
            {
                LoginModeSelected(LoginMode.Apple);
            };
            _guest_btn.Clicked += () =>
            {
                LoginModeSelected(LoginMode.Guest);
            };
            
            // The close button ends the popup without raising LoginModeSelected, so callers must
            // treat closing as no selection.
            HandleCloseButton(_btn_close);
		}

		#region Open/Close
		#endregion

		#region Nodes access

        #region oc_lcn_ctrl
		/// <summary>
		/// Option blocks are hidden until a With* method is called, so the controller must enable
		/// each supported provider before showing the popup.
		/// </summary>
		public void WithOneConnect()
		{
			Oc_lcn_ctrl_Visible();
		}

		private void Oc_lcn_ctrl_Visible()
		{
			_oc_lcn_ctrl.StateMachine.SendEvent("visible");
		}
		
		private Task Oc_lcn_ctrl_Visible_Async()
		{
			return SendEventAsync(_oc_lcn_ctrl, "visible");
		}
		/// <summary>
		/// The hidden triggers have no public caller in this class. Once shown, an option stays
		/// visible.
		/// </summary>
		private void Oc_lcn_ctrl_Hidden()
		{
			_oc_lcn_ctrl.StateMachine.SendEvent("hidden");
		}
		
		private Task Oc_lcn_ctrl_Hidden_Async()
		{
			return SendEventAsync(_oc_lcn_ctrl, "hidden");
		}
		#endregion

        #region fb_lcn_ctrl
		/// <summary>
		/// This makes the Facebook block visible. It does not decide between limited and full
		/// Facebook login.
		/// </summary>
		public void WithFacebook()
		{
			Fb_lcn_ctrl_Visible();
		}

		private void Fb_lcn_ctrl_Visible()
		{
			_fb_lcn_ctrl.StateMachine.SendEvent("visible");
		}
		
		private Task Fb_lcn_ctrl_Visible_Async()
		{
			return SendEventAsync(_fb_lcn_ctrl, "visible");
		}
		private void Fb_lcn_ctrl_Hidden()
		{
			_fb_lcn_ctrl.StateMachine.SendEvent("hidden");
		}
		
		private Task Fb_lcn_ctrl_Hidden_Async()
		{
			return SendEventAsync(_fb_lcn_ctrl, "hidden");
		}
		#endregion

        #region apple_lcn_ctrl
		/// <summary>
		/// This makes the Apple block visible. The caller must check support, as LoginInfoProvider
		/// does.
		/// </summary>
		public void WithApple()
		{
			Apple_lcn_ctrl_Visible();
		}

		private void Apple_lcn_ctrl_Visible()
		{
			_apple_lcn_ctrl.StateMachine.SendEvent("visible");
		}
		
		private Task Apple_lcn_ctrl_Visible_Async()
		{
			return SendEventAsync(_apple_lcn_ctrl, "visible");
		}
		private void Apple_lcn_ctrl_Hidden()
		{
			_apple_lcn_ctrl.StateMachine.SendEvent("hidden");
		}
		
		private Task Apple_lcn_ctrl_Hidden_Async()
		{
			return SendEventAsync(_apple_lcn_ctrl, "hidden");
		}
		#endregion

        #region guest_lcn_ctrl
		/// <summary>
		/// This makes the guest block visible. Guest has no matching check in LoginInfoProvider.
		/// </summary>
		public void WithGuest()
		{
			Guest_lcn_ctrl_Visible();
		}

		private void Guest_lcn_ctrl_Visible()
		{
			_guest_lcn_ctrl.StateMachine.SendEvent("visible");
		}
		
		private Task Guest_lcn_ctrl_Visible_Async()
		{
			return SendEventAsync(_guest_lcn_ctrl, "visible");
		}
		private void Guest_lcn_ctrl_Hidden()
		{
			_guest_lcn_ctrl.StateMachine.SendEvent("hidden");
		}
		
		private Task Guest_lcn_ctrl_Hidden_Async()
		{
			return SendEventAsync(_guest_lcn_ctrl, "hidden");
		}
		#endregion

        #region facebook_connect_btn
		private void Facebook_connect_btn_Up()
		{
			_facebook_connect_btn.StateMachine.SendEvent("up");
		}
		
		private Task Facebook_connect_btn_Up_Async()
		{
			return SendEventAsync(_facebook_connect_btn, "up");
		}
		#endregion
		
		#region apple_login_btn
		private void Apple_login_btn_Up()
		{
			_apple_login_btn.StateMachine.SendEvent("up");
		}
		
		private Task Apple_login_btn_Up_Async()
		{
			return SendEventAsync(_apple_login_btn, "up");
		}
		#endregion
		
		#region guest_btn
		private void Guest_btn_Up()
		{
			_guest_btn.StateMachine.SendEvent("up");
		}
		
		private Task Guest_btn_Up_Async()
		{
			return SendEventAsync(_guest_btn, "up");
		}
		#endregion
		
		#region oneconnect_btn
		private void Oneconnect_btn_Up()
		{
			_oneconnect_btn.StateMachine.SendEvent("up");
		}
		
		private Task Oneconnect_btn_Up_Async()
		{
			return SendEventAsync(_oneconnect_btn, "up");
		}
		#endregion
        
        #region BottomLayer Node

        /// <summary>
        /// This only plays the close button's "up" animation state. Closing itself is wired through
        /// HandleCloseButton.
        /// </summary>
        private void Btn_close_Up()
        {
	        _btn_close.StateMachine.SendEvent("up");
        }
		
        private Task Btn_close_Up_Async()
        {
	        return SendEventAsync(_btn_close, "up");
        }
        
        #endregion
		#endregion
		
		#region Initialization

		/// <summary>
		/// Initializes FSM controls of the view.
		/// </summary>		
		protected override void InitializeComponents() 
		{		
            // The lookups follow the scene hierarchy, root to placeholder to block to control to
            // button, and each parent must be found before its children.
            _content_placeholder = _rootNode.FindById<Monosyne.Scene.V3.ControlNode>("content_placeholder");
            _btn_close = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("btn_close");
            _txt_title = _rootNode.FindById<Monosyne.Scene.V3.BitmapTextNode>("txt_title");
            _button_block = _content_placeholder.FindById<Monosyne.Scene.V3.ControlNode>("button_block");
            _guest_lcn_ctrl = _button_block.FindById<Monosyne.Scene.V3.ControlNode>("guest_lcn_ctrl");
            _apple_lcn_ctrl = _button_block.FindById<Monosyne.Scene.V3.ControlNode>("apple_lcn_ctrl");
            _oc_lcn_ctrl = _button_block.FindById<Monosyne.Scene.V3.ControlNode>("oc_lcn_ctrl");
            _fb_lcn_ctrl = _button_block.FindById<Monosyne.Scene.V3.ControlNode>("fb_lcn_ctrl");
		    // Each button is searched inside its own visibility control, so the button ids only
		    // need to be unique within that control.
		    _guest_btn = _guest_lcn_ctrl.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("guest_btn");
		    _apple_login_btn = _apple_lcn_ctrl.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("apple_login_btn");
		    _oneconnect_btn = _oc_lcn_ctrl.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("oneconnect_btn");
		    _facebook_connect_btn = _fb_lcn_ctrl.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("facebook_connect_btn");
            // Anchor: initialization //
		    base.InitializeComponents();
		}
		
		#endregion
	}
}
