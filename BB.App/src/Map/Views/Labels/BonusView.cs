/*
 * Shows a bonus label on the map with a title, a locked or unlocked look, and a button that
 * reports the label's world position when clicked. The button's Clicked event is wired in the
 * constructor to OnClick, which forwards to whatever action ClickAction last set, and OnDispose
 * drops that action. Node fields are filled in InitializeComponents during base construction,
 * before the constructor body uses them.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.App.Map.Views.Labels
{
    [SceneResourceAttribute("builtin/hud/map", "bonus.object")]
    public class BonusView : UiControl, IBonusView
    {
        public string Placeholder => "bonus_placeholder";

        public string Title {
            set => _game_title0.SetText(value);
        }

        /// <summary>
        /// Null until ClickAction is set and again after dispose; while it is null, OnClick does
        /// nothing.
        /// </summary>
        private Action<Vector2D> _clickAction;

        public Action<Vector2D> ClickAction {
            set => _clickAction = value;
        }
        
        /// <summary>
        /// Write-only: true sends locked and false sends unlocked to the bonus node.
        /// </summary>
        public bool Locked {
            set {
                if (value) {
                    Bonus_Locked();
                } else {
                    Bonus_Unlocked();
                }
            }
        }

        /// <summary>
        /// Clearing the action stops the view from holding the caller's callback after dispose.
        /// </summary>
        protected override void OnDispose() {
            _clickAction = null;
        }

        private void OnClick() {
            // Passes the world position of the view's content transform, read at click time, so a
            // label that has moved reports where it is now.
            _clickAction?.Invoke(Content.TransformModel.WorldTransform.Position);
        }

        #region StateMachines
        private void Bonus_Locked() {
            _bonus.StateMachine.SendEvent("locked");
        }

        private Task Bonus_Locked_Async() {
            return SendEventAsync(_bonus, "locked");
        }

        private void Bonus_Unlocked() {
            _bonus.StateMachine.SendEvent("unlocked");
        }

        private Task Bonus_Unlocked_Async() {
            return SendEventAsync(_bonus, "unlocked");
        }

        private void Bonus_button_Up() {
            _bonus_button.StateMachine.SendEvent("up");
        }

        private Task Bonus_button_Up_Async() {
            return SendEventAsync(_bonus_button, "up");
        }
        #endregion

		private ControlNode _bonus;
		private ButtonNode _bonus_button;
		private TtfTextNode2 _bonus_game;
		private MultilineTtfTextNode2 _game_title0;
		private TtfTextNode2 _game_title2;
		private ContainerNode _placeholder;
		
		public BonusView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
            // The second title line is cleared; only _game_title0 receives text through Title.
            _game_title2.SetText(string.Empty);
            _bonus_button.Clicked += OnClick;
        }
		
		protected override void InitializeComponents() {
			_bonus = _rootNode.FindById<ControlNode>("bonus");
			// Every other node is nested under bonus_button, which is itself inside bonus.
			_bonus_button = _bonus.FindById<ButtonNode>("bonus_button");
			_bonus_game = _bonus_button.FindById<TtfTextNode2>("bonus_game");
			_game_title0 = _bonus_button.FindById<MultilineTtfTextNode2>("game_title0");
			_game_title2 = _bonus_button.FindById<TtfTextNode2>("game_title2");
			_placeholder = _bonus_button.FindById<ContainerNode>("placeholder");
			base.InitializeComponents();
		}
	}
}
