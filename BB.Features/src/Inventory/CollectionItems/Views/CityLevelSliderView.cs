/*
 * Drives a three-position tier selector (Bronze, Silver, Gold) loaded from a scene, where each
 * tier maps to one button node and a single arrow node points at the chosen tier. A click on a
 * button calls ChangeCityLevel, which sends state-machine events that play the arrow's move
 * animation, mark the target button selected and release the previous one, and then stores the new
 * tier and raises LevelChanged. The shown tier lives in _cityTier, which WithInitialArrowTier
 * seeds without animation or event. WithCurrentUserTier lights the magnifiers of tiers the user
 * has reached, and both return the view so calls can be chained. All node fields are resolved by
 * id in InitializeComponents and must be set before any other member touches them.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.City.Models;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Inventory.CollectionItems.Views
{
    /// <summary>
    /// Binds the view to the special_buttons object in the inventory scene package, so that scene
    /// must contain every node id looked up in InitializeComponents.
    /// </summary>
    [SceneResource("builtin/features/inventory/inventory", "special_buttons.object")]
    public class CityLevelSliderView : UiControl, ICityLevelSliderView
    {
        /// <summary>
        /// Starting with an empty handler means the event is never null, so ChangeCityLevel can
        /// call Invoke without a null check.
        /// </summary>
        public event Action<CityTier> LevelChanged = a => { };
        /// <summary>
        /// The tier the arrow currently points at, and the only state ChangeCityLevel uses to pick
        /// a move animation. Until WithInitialArrowTier sets it, it holds default(CityTier).
        /// </summary>
        private CityTier _cityTier;

        #region Fields

        private ButtonNode _button_special_left;
        private ButtonNode _button_special_right;
        private ButtonNode _button_special_center;
        private ControlNode _arrow_cont;
        private SoundNode _button_special_left_mc_sfxButtonSound;
        private SoundNode _button_special_right_mc_sfxButtonSound;
        private SoundNode _button_special_center_mc_sfxButtonSound;
        private ControlNode _button_special_right_magnifier;
        private ControlNode _button_special_center_magnifier;

        #endregion

        /// <summary>
        /// The click subscriptions use the button fields, so those fields must already be filled in
        /// by InitializeComponents when the base constructor returns, or these lines would
        /// dereference null.
        /// </summary>
        public CityLevelSliderView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Every button routes to ChangeCityLevel with a fixed tier: left is Bronze, center is
            // Silver, right is Gold. The same mapping is used by the position, size and animation
            // lookups below.
            _button_special_left.Clicked += () => { ChangeCityLevel(CityTier.Bronze); };
            _button_special_center.Clicked += () => { ChangeCityLevel(CityTier.Silver); };
            _button_special_right.Clicked += () => { ChangeCityLevel(CityTier.Gold); };
        }

        /// <summary>
        /// Turns input on or off for all three buttons together through BlockEvents, which is the
        /// inverse of the flag. Visual state and the arrow are left unchanged.
        /// </summary>
        public void SetButtonsState(bool areEnable)
        {
            _button_special_left.BlockEvents = !areEnable;
            _button_special_center.BlockEvents = !areEnable;
            _button_special_right.BlockEvents = !areEnable;
        }

        /// <summary>
        /// Shows or hides the whole arrow container. _cityTier is not changed, so the arrow points
        /// at the same tier when it is shown again.
        /// </summary>
        public void SetArrowState(bool active)
        {
            _arrow_cont.Hidden = !active;
        }

        /// <summary>
        /// Gives the center of the tier's button in world space. Any value other than the three
        /// tiers gives Vector2D.Zero instead of throwing.
        /// </summary>
        public Vector2D GetCityTierPosition(CityTier cityTier)
        {
            switch (cityTier) {
                case CityTier.Bronze:
                    return CalculateCityTierPosition(_button_special_left);
                case CityTier.Silver:
                    return CalculateCityTierPosition(_button_special_center);
                case CityTier.Gold:
                    return CalculateCityTierPosition(_button_special_right);
                default:
                    return Vector2D.Zero;
            }
        }

        /// <summary>
        /// Adds the button's world translation to the center of its local bounding rect. For
        /// example, a position of (100,50) with a rect at X=-20, Y=-10, W=40, H=20 gives a half
        /// size of (20,10) and a shift of (0,0), so the result is (100,50). Only the translation is
        /// applied, so scale or rotation in the world transform is not reflected.
        /// </summary>
        private static Vector2D CalculateCityTierPosition(ButtonNode cityTierButton)
        {
            var worldSpacePosition = cityTierButton.TransformModel.WorldTransform.Position;
            var boundingRect = cityTierButton.BoundingRect;
            var halfSize = (new Vector2D(boundingRect.Width, boundingRect.Height)) / 2;
            var centerShift = halfSize + new Vector2D(boundingRect.X, boundingRect.Y);
            return worldSpacePosition + centerShift;
        }

        /// <summary>
        /// Gives the unscaled size of the tier button's bounding rect, or Size.Empty for an unknown
        /// tier.
        /// </summary>
        public Size GetCityTierSize(CityTier cityTier)
        {
            switch (cityTier) {
                case CityTier.Bronze:
                    return _button_special_left.BoundingRect.Size();
                case CityTier.Silver:
                    return _button_special_center.BoundingRect.Size();
                case CityTier.Gold:
                    return _button_special_right.BoundingRect.Size();
                default:
                    return Size.Empty;
            }
        }

        /// <summary>
        /// Plays the tier button's "anim" state. It does not touch the arrow, _cityTier or
        /// LevelChanged, and an unknown tier does nothing.
        /// </summary>
        public void AnimateCityTier(CityTier cityTier)
        {
            switch (cityTier) {
                case CityTier.Bronze:
                    Button_special_left_Anim();
                    break;
                case CityTier.Silver:
                    Button_special_center_Anim();
                    break;
                case CityTier.Gold:
                    Button_special_right_Anim();
                    break;
            }
        }

        /// <summary>
        /// Lights magnifiers cumulatively: Silver lights center, and Gold lights both center and
        /// right. Bronze lights nothing, and there is no left magnifier field. Magnifiers are never
        /// reset to "default" here, so calling this again with a lower tier leaves the earlier ones
        /// lit.
        /// </summary>
        public ICityLevelSliderView WithCurrentUserTier(CityTier cityTier)
        {
            switch (cityTier) {
                case CityTier.Bronze:
                    break;
                case CityTier.Silver:
                    Button_special_center_magnifier_Win();
                    break;
                case CityTier.Gold:
                    Button_special_center_magnifier_Win();
                    Button_special_right_magnifier_Win();
                    break;
                default:
                    break;
            }

            return this;
        }

        /// <summary>
        /// Sets the starting tier without animation and without raising LevelChanged. The static
        /// arrow events are used instead of the move events. Bronze sends no events, so the arrow
        /// and buttons stay in whatever state the scene starts in.
        /// </summary>
        public ICityLevelSliderView WithInitialArrowTier(CityTier cityTier)
        {
            _cityTier = cityTier;
            switch (_cityTier) {
                case CityTier.Bronze:
                    break;
                case CityTier.Silver:
                    Arrow_cont_StaticCenter();
                    Button_special_center_Selected();
                    // The left button is sent "up" for both Silver and Gold, so it does not show
                    // as selected when another tier is the starting one.
                    Button_special_left_Up();
                    break;
                case CityTier.Gold:
                    Arrow_cont_StaticRight();
                    Button_special_right_Selected();
                    Button_special_left_Up();
                    break;
                default:
                    break;
            }

            return this;
        }

        /// <summary>
        /// Selecting the tier already shown does nothing, so no animation replays and LevelChanged
        /// does not fire again.
        /// </summary>
        public void ChangeCityLevel(CityTier cityTier)
        {
            if (_cityTier == cityTier) {
                return;
            }

            // The switch is on the old tier and picks the move animation from the old/new pair.
            // For example, going from Gold to Bronze sends move_gold_to_bronze to the arrow,
            // "selected" to the left button and "up" to the right button.
            switch (_cityTier) {
                case CityTier.Bronze:
                    if (cityTier == CityTier.Silver) {
                        Arrow_cont_MoveBronzeToSilver();
                        Button_special_center_Selected();
                    }
                    else {
                        Arrow_cont_MoveBronzeToGold();
                        Button_special_right_Selected();
                    }

                    // The button being left is always released, whichever branch above ran.
                    Button_special_left_Up();
                    break;
                case CityTier.Silver:
                    if (cityTier == CityTier.Bronze) {
                        Arrow_cont_MoveSilverToBronze();
                        Button_special_left_Selected();
                    }
                    else {
                        Arrow_cont_MoveSilverToGold();
                        Button_special_right_Selected();
                    }

                    Button_special_center_Up();
                    break;
                case CityTier.Gold:
                    if (cityTier == CityTier.Silver) {
                        Arrow_cont_MoveGoldToSilver();
                        Button_special_center_Selected();
                    }
                    else {
                        Arrow_cont_MoveGoldToBronze();
                        Button_special_left_Selected();
                    }

                    Button_special_right_Up();
                    break;
                // If _cityTier holds a value outside the three tiers, no events are sent, but the
                // new tier is still stored and the event still fires.
                default:
                    break;
            }

            // The tier is updated before the event is raised, so a handler that calls back into
            // ChangeCityLevel with the same tier returns early instead of animating again.
            _cityTier = cityTier;
            LevelChanged.Invoke(cityTier);
        }

        #region StateMachineMethods

        /// <summary>
        /// Each pair below sends one named event to one node's state machine. The plain form fires
        /// it through StateMachine.SendEvent, and the _Async form passes the same node and event
        /// name to the base SendEventAsync and returns its Task.
        /// </summary>
        private void Button_special_left_Selected()
        {
            _button_special_left.StateMachine.SendEvent("selected");
        }

        private Task Button_special_left_Selected_Async()
        {
            return SendEventAsync(_button_special_left, "selected");
        }

        private void Button_special_left_Up()
        {
            _button_special_left.StateMachine.SendEvent("up");
        }

        private Task Button_special_left_Up_Async()
        {
            return SendEventAsync(_button_special_left, "up");
        }

        private void Button_special_left_Anim()
        {
            _button_special_left.StateMachine.SendEvent("anim");
        }

        private Task Button_special_left_Anim_Async()
        {
            return SendEventAsync(_button_special_left, "anim");
        }

        private void Button_special_right_Up()
        {
            _button_special_right.StateMachine.SendEvent("up");
        }

        private Task Button_special_right_Up_Async()
        {
            return SendEventAsync(_button_special_right, "up");
        }

        private void Button_special_right_Selected()
        {
            _button_special_right.StateMachine.SendEvent("selected");
        }

        private Task Button_special_right_Selected_Async()
        {
            return SendEventAsync(_button_special_right, "selected");
        }

        private void Button_special_right_Anim()
        {
            _button_special_right.StateMachine.SendEvent("anim");
        }

        private Task Button_special_right_Anim_Async()
        {
            return SendEventAsync(_button_special_right, "anim");
        }

        private void Button_special_right_magnifier_Default()
        {
            _button_special_right_magnifier.StateMachine.SendEvent("default");
        }

        private Task Button_special_right_magnifier_Default_Async()
        {
            return SendEventAsync(_button_special_right_magnifier, "default");
        }

        private void Button_special_right_magnifier_Win()
        {
            _button_special_right_magnifier.StateMachine.SendEvent("win");
        }

        private Task Button_special_right_magnifier_Win_Async()
        {
            return SendEventAsync(_button_special_right_magnifier, "win");
        }

        private void Button_special_center_Up()
        {
            _button_special_center.StateMachine.SendEvent("up");
        }

        private Task Button_special_center_Up_Async()
        {
            return SendEventAsync(_button_special_center, "up");
        }

        private void Button_special_center_Selected()
        {
            _button_special_center.StateMachine.SendEvent("selected");
        }

        private Task Button_special_center_Selected_Async()
        {
            return SendEventAsync(_button_special_center, "selected");
        }

        private void Button_special_center_Anim()
        {
            _button_special_center.StateMachine.SendEvent("anim");
        }

        private Task Button_special_center_Anim_Async()
        {
            return SendEventAsync(_button_special_center, "anim");
        }

        private void Button_special_center_magnifier_Default()
        {
            _button_special_center_magnifier.StateMachine.SendEvent("default");
        }

        private Task Button_special_center_magnifier_Default_Async()
        {
            return SendEventAsync(_button_special_center_magnifier, "default");
        }

        private void Button_special_center_magnifier_Win()
        {
            _button_special_center_magnifier.StateMachine.SendEvent("win");
        }

        private Task Button_special_center_magnifier_Win_Async()
        {
            return SendEventAsync(_button_special_center_magnifier, "win");
        }

        /// <summary>
        /// The arrow's state machine takes three static events (static, static_center,
        /// static_right) and six move events, one for each ordered pair of different tiers.
        /// </summary>
        private void Arrow_cont_Static()
        {
            _arrow_cont.StateMachine.SendEvent("static");
        }

        private Task Arrow_cont_Static_Async()
        {
            return SendEventAsync(_arrow_cont, "static");
        }

        private void Arrow_cont_MoveBronzeToSilver()
        {
            _arrow_cont.StateMachine.SendEvent("move_bronze_to_silver");
        }

        private Task Arrow_cont_MoveBronzeToSilver_Async()
        {
            return SendEventAsync(_arrow_cont, "move_bronze_to_silver");
        }

        private void Arrow_cont_MoveSilverToBronze()
        {
            _arrow_cont.StateMachine.SendEvent("move_silver_to_bronze");
        }

        private Task Arrow_cont_MoveSilverToBronze_Async()
        {
            return SendEventAsync(_arrow_cont, "move_silver_to_bronze");
        }

        private void Arrow_cont_MoveBronzeToGold()
        {
            _arrow_cont.StateMachine.SendEvent("move_bronze_to_gold");
        }

        private Task Arrow_cont_MoveBronzeToGold_Async()
        {
            return SendEventAsync(_arrow_cont, "move_bronze_to_gold");
        }

        private void Arrow_cont_MoveGoldToBronze()
        {
            _arrow_cont.StateMachine.SendEvent("move_gold_to_bronze");
        }

        private Task Arrow_cont_MoveGoldToBronze_Async()
        {
            return SendEventAsync(_arrow_cont, "move_gold_to_bronze");
        }

        private void Arrow_cont_MoveSilverToGold()
        {
            _arrow_cont.StateMachine.SendEvent("move_silver_to_gold");
        }

        private Task Arrow_cont_MoveSilverToGold_Async()
        {
            return SendEventAsync(_arrow_cont, "move_silver_to_gold");
        }

        private void Arrow_cont_MoveGoldToSilver()
        {
            _arrow_cont.StateMachine.SendEvent("move_gold_to_silver");
        }

        private Task Arrow_cont_MoveGoldToSilver_Async()
        {
            return SendEventAsync(_arrow_cont, "move_gold_to_silver");
        }

        private void Arrow_cont_StaticCenter()
        {
            _arrow_cont.StateMachine.SendEvent("static_center");
        }

        private Task Arrow_cont_StaticCenter_Async()
        {
            return SendEventAsync(_arrow_cont, "static_center");
        }

        private void Arrow_cont_StaticRight()
        {
            _arrow_cont.StateMachine.SendEvent("static_right");
        }

        private Task Arrow_cont_StaticRight_Async()
        {
            return SendEventAsync(_arrow_cont, "static_right");
        }

        #endregion

        /// <summary>
        /// Resolves every node by id. The three buttons and the arrow come from the root node,
        /// while each sound node and magnifier is searched only inside its own button, so the
        /// button fields must be assigned before those lookups run.
        /// </summary>
        protected override void InitializeComponents()
        {
            _button_special_left = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("button_special_left");
            _button_special_right = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("button_special_right");
            _button_special_center = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("button_special_center");
            _arrow_cont = _rootNode.FindById<Monosyne.Scene.V3.ControlNode>("arrow_cont");
            _button_special_left_mc_sfxButtonSound =
                _button_special_left.FindById<Monosyne.Scene.V3.SoundNode>("mc_sfxButtonSound");
            _button_special_right_mc_sfxButtonSound =
                _button_special_right.FindById<Monosyne.Scene.V3.SoundNode>("mc_sfxButtonSound");
            _button_special_center_mc_sfxButtonSound =
                _button_special_center.FindById<Monosyne.Scene.V3.SoundNode>("mc_sfxButtonSound");
            // Only the right and center buttons have a magnifier looked up, which matches
            // WithCurrentUserTier, the only method that lights them.
            _button_special_right_magnifier = _button_special_right.FindById<Monosyne.Scene.V3.ControlNode>("magnifier");
            _button_special_center_magnifier = _button_special_center.FindById<Monosyne.Scene.V3.ControlNode>("magnifier");
            // The base initialization runs only after all fields are assigned, so anything it
            // triggers already sees the resolved nodes.
            base.InitializeComponents();
        }
    }
}
