/*
 * Scene-backed view for the standalone lobby intro. InitializeComponents finds the animation node,
 * the city button inside it and the click-sound node inside the button. The constructor forwards
 * the button's click to the CityClicked event. The public methods drive the intro animation by
 * sending named events to the animation node's state machine. The private helpers each send one
 * fixed event, either directly or through SendEventAsync, which returns a Task.
 */
using BB.Assets;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;
using PackageAttributes;

namespace BB.App.StandaloneRound.View
{
    [SceneResource("builtin/features/ftue/standalone/map_intro", "scene.object")]
    internal class StandaloneLobbyView : UiControl, IStandaloneLobbyView
    {
        /// <summary>
        /// Root of the intro animation; its state machine receives the popup, finger, show, hide,
        /// static and empty events.
        /// </summary>
        private ControlNode _animation;
		private ButtonNode _btn_city;
		private ControlNode _clickSound;

		#region Animation_Empty
        /// <summary>
        /// Each helper pair sends the same event: the plain form fires the state machine event
        /// directly, and the _Async form goes through SendEventAsync and returns its Task.
        /// </summary>
        private void Animation_Empty()
        {
            _animation.StateMachine.SendEvent("empty");
        }

        private Task Animation_Empty_Async()
        {
            return SendEventAsync(_animation, "empty");
        }
		#endregion

		#region Animation_ShowPopup
        private void Animation_ShowPopup()
        {
            _animation.StateMachine.SendEvent("showPopup");
        }

        private Task Animation_ShowPopup_Async()
        {
            return SendEventAsync(_animation, "showPopup");
        }
		#endregion

		#region Animation_Hide
        private void Animation_Hide()
        {
            _animation.StateMachine.SendEvent("hide");
        }

        private Task Animation_Hide_Async()
        {
            return SendEventAsync(_animation, "hide");
        }
		#endregion

		#region Animation_ShowFinger
        private void Animation_ShowFinger()
        {
            _animation.StateMachine.SendEvent("showFinger");
        }

        private Task Animation_ShowFinger_Async()
        {
            return SendEventAsync(_animation, "showFinger");
        }
		#endregion

		#region Animation_Static
        private void Animation_Static()
        {
            _animation.StateMachine.SendEvent("static");
        }

        private Task Animation_Static_Async()
        {
            return SendEventAsync(_animation, "static");
        }
		#endregion

		#region Animation_Show
        private void Animation_Show()
        {
            _animation.StateMachine.SendEvent("show");
        }

        private Task Animation_Show_Async()
        {
            return SendEventAsync(_animation, "show");
        }
		#endregion

		#region Btn_city_Up
        private void Btn_city_Up()
        {
            _btn_city.StateMachine.SendEvent("up");
        }

        private Task Btn_city_Up_Async()
        {
            return SendEventAsync(_btn_city, "up");
        }
		#endregion

		#region ClickSound_Off
        private void ClickSound_Off()
        {
            _clickSound.StateMachine.SendEvent("off");
        }

        private Task ClickSound_Off_Async()
        {
            return SendEventAsync(_clickSound, "off");
        }
		#endregion

		#region ClickSound_On
        private void ClickSound_On()
        {
            _clickSound.StateMachine.SendEvent("on");
        }

        private Task ClickSound_On_Async()
        {
            return SendEventAsync(_clickSound, "on");
        }
		#endregion

        /// <summary>
        /// Subscribing here relies on _btn_city having been assigned by InitializeComponents before
        /// this body runs; otherwise the subscription would throw.
        /// </summary>
        public StandaloneLobbyView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
			_btn_city.Clicked += () =>
			{
				CityClicked();
			};
        }
		/// <summary>
		/// Starting with an empty handler means invoking CityClicked needs no null check, even when
		/// nothing has subscribed.
		/// </summary>
		public event Action CityClicked = () =>
		{
		};

        /// <summary>
        /// Sends showPopup to the animation state machine without awaiting it.
        /// </summary>
        public void ShowImBlitzyTooltip()
        {
            Animation_ShowPopup();
        }

        /// <summary>
        /// Sends showFinger to the animation state machine without awaiting it.
        /// </summary>
        public void ShowFingerOverCity()
        {
            Animation_ShowFinger();
        }
	

        /// <summary>
        /// The lookups are nested: the button is searched under the animation node and the
        /// click-sound node under the button, so each one depends on the previous lookup.
        /// </summary>
        protected override void InitializeComponents()
        {
            _animation = _rootNode.FindById<ControlNode>("animation");
			_btn_city = _animation.FindById<ButtonNode>("btn_city");
			_clickSound = _btn_city.FindById<ControlNode>("clickSound");
			base.InitializeComponents();

        }
    }
}
