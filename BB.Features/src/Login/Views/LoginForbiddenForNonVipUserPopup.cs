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
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Tyrano;
using Monosyne.Scene.V3.Wheel;
using BB.Assets;
using PackageAttributes;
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
	/// LoginForbiddenForNonVipUserPopup view model.
	/// </summary>
	[ SceneResource( "external/features/popups/not_vip_redirect_popup", "scene.object" ) ]
	public class LoginForbiddenForNonVipUserPopup : Popup<Monosyne.Unit>, ILoginForbiddenForNonVipUserPopup
	{
        /// <summary>
        /// The empty delegate lets the event be raised without a null check when no one has
        /// subscribed.
        /// </summary>
        public event System.Action RedirectButtonClicked = delegate { };

		#region Controls
		private Monosyne.Scene.V3.Widgets.ButtonNode _button_go_play;
		#endregion

		#region Custom Sound Controls
		private Monosyne.Scene.V3.SoundNode _mc_sfxButtonSound;
		#endregion

		#region Node fields
		// Anchor: fields //
		#endregion
				
        // Supported triggers of button_go_play: up.
        // Supported triggers of dialog: default.
		
		/// <summary>
		/// Initializes a new instance of the <see cref="LoginForbiddenForNonVipUserPopup"/>.
		/// </summary>
		/// <param name="rootNode">Scene root object.</param>
		///<param name="contentManager">Content Manager.</param>
		public LoginForbiddenForNonVipUserPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
            // The back button is ignored so the player cannot dismiss the popup that way, leaving
            // the redirect button as the intended way out.
            IgnoreBackButton();
            // _button_go_play is already assigned here, so InitializeComponents must run inside
            // the base constructor before this body.
            _button_go_play.Clicked += () =>
            {
                RedirectButtonClicked();
            };
		}

		#region Open/Close
		#endregion

		#region Nodes access

        #region button_go_play
		/// <summary>
		/// Helpers like this only drive the button's state machine visually and raise no Clicked
		/// event. Only the supported trigger "up" is wrapped.
		/// </summary>
		private void Button_go_play_Up()
		{
			_button_go_play.StateMachine.SendEvent("up");
		}
		
		private Task Button_go_play_Up_Async()
		{
			return SendEventAsync(_button_go_play, "up");
		}
		#endregion
		#region mc_sfxButtonSound
		#endregion 
		#region dialog

		#endregion 
		#endregion
		
		#region Initialization

		/// <summary>
		/// Initializes FSM controls of the view.
		/// </summary>		
		protected override void InitializeComponents() 
		{		
		    // If a node id changes in the scene file, FindById here must change with it, or the
		    // constructor's subscription fails.
		    _button_go_play = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("button_go_play");
		    // The sound node is looked up under the button, not the root, so it must stay a child
		    // of button_go_play in the scene.
		    _mc_sfxButtonSound = _button_go_play.FindById<Monosyne.Scene.V3.SoundNode>("mc_sfxButtonSound");
            // Anchor: initialization //
		    base.InitializeComponents();
		}
		
		#endregion
	}
}
