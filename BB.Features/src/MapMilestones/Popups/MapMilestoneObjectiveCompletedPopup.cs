/*
 * Drives the popup shown when a milestone objective is completed. Its result is true when the
 * go-to button is pressed and false when close is pressed. The nodes come from the scene resource
 * named in the attribute. Every visual change is made by sending a named event to a node's state
 * machine, either immediately or as an awaitable task from SendEventAsync. Callers set Title,
 * ObjectiveType and the popup type to choose the text, box tier and content variant. Closing locks
 * both buttons, waits for the hide animation, and then closes with the result.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.MapMilestones.Models;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.MapMilestones.Popups
{
    /// <summary>
    /// The node ids looked up in InitializeComponents refer to nodes inside this scene resource.
    /// </summary>
    [SceneResource("builtin/features/milestones/milestone", "indication_objective.object")]
    public class MapMilestoneObjectiveCompletedPopup : Popup<bool>, IMapMilestoneObjectiveCompletedPopup
    {
        /// <summary>
        /// These fields are assigned only in InitializeComponents.
        /// </summary>
        private ControlNode _indication_objective;
        private ControlNode _popup_content;
        private ButtonNode _close_btn;
        private TtfTextNode _milestone_num;
        private ControlNode _box_type;
        private ButtonNode _goto_btn;
        private MultilineBitmapTextNode _reward_ready_txt;
        private BitmapTextNode _btn_text;
        private ControlNode _blink_animation;
        
        /// <summary>
        /// The constructor subscribes to _close_btn and _goto_btn, which are set only in
        /// InitializeComponents, so that override has to run before the constructor body.
        /// </summary>
        public MapMilestoneObjectiveCompletedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _close_btn.Clicked += () => OnClose(false);
            _goto_btn.Clicked += () => OnClose(true);
        }

        /// <summary>
        /// Write-only: the text goes straight to the milestone number node.
        /// </summary>
        public string Title
        {
            set => _milestone_num.SetText(value);
        }

        /// <summary>
        /// Only Bronze, Silver and Gold have a box state. Undefined or any other value throws
        /// ArgumentOutOfRangeException, so a tier parsed as Undefined cannot be shown here.
        /// </summary>
        public MapMilestoneObjectiveType ObjectiveType
        {
            set
            {
                switch (value)
                {
                    case MapMilestoneObjectiveType.Bronze:
                        Box_type_Bronze();
                        break;
                    case MapMilestoneObjectiveType.Silver:
                        Box_type_Silver();
                        break;
                    case MapMilestoneObjectiveType.Gold:
                        Box_type_Gold();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }

        /// <summary>
        /// Default sends "default" and FirstTime sends "first_time" to the content node. Any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetPopupType(MapMilestoneObjectiveCompletedPopupType popupType)
        {
            switch (popupType)
            {
                case MapMilestoneObjectiveCompletedPopupType.Default:
                    Popup_content_Default();
                    break;
                case MapMilestoneObjectiveCompletedPopupType.FirstTime:
                    Popup_content_FirstTime();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(popupType), popupType, null);
            }
        }

        /// <summary>
        /// Touch is turned off on both buttons before awaiting, so a second tap during the hide
        /// animation cannot start another close. DoClose runs only after the hide task completes.
        /// </summary>
        private async void OnClose(bool result)
        {
            _close_btn.AcceptTouch = false;
            _goto_btn.AcceptTouch = false;
            await Indication_objective_Hide_Async();
            DoClose(result);
        }

        /// <summary>
        /// Each helper comes in a pair that sends the same event. The plain form fires it without
        /// waiting, while the _Async form returns the SendEventAsync task so the caller can wait
        /// for the transition, as OnClose does with hide.
        /// </summary>
        private void Indication_objective_Show()
        {
            _indication_objective.StateMachine.SendEvent("show");
        }

        private Task Indication_objective_Show_Async()
        {
            return SendEventAsync(_indication_objective, "show");
        }

        private void Indication_objective_Static()
        {
            _indication_objective.StateMachine.SendEvent("static");
        }

        private Task Indication_objective_Static_Async()
        {
            return SendEventAsync(_indication_objective, "static");
        }

        private void Indication_objective_Hide()
        {
            _indication_objective.StateMachine.SendEvent("hide");
        }

        private Task Indication_objective_Hide_Async()
        {
            return SendEventAsync(_indication_objective, "hide");
        }

        /// <summary>
        /// Content variants, chosen through SetPopupType.
        /// </summary>
        private void Popup_content_Default()
        {
            _popup_content.StateMachine.SendEvent("default");
        }

        private Task Popup_content_Default_Async()
        {
            return SendEventAsync(_popup_content, "default");
        }

        private void Popup_content_FirstTime()
        {
            _popup_content.StateMachine.SendEvent("first_time");
        }

        private Task Popup_content_FirstTime_Async()
        {
            return SendEventAsync(_popup_content, "first_time");
        }

        private void Goto_btn_Up()
        {
            _goto_btn.StateMachine.SendEvent("up");
        }

        private Task Goto_btn_Up_Async()
        {
            return SendEventAsync(_goto_btn, "up");
        }

        /// <summary>
        /// Switches the go-to button's blink effect between its disabled and enabled states.
        /// </summary>
        private void Blink_animation_BDisabled()
        {
            _blink_animation.StateMachine.SendEvent("b_disabled");
        }

        private Task Blink_animation_BDisabled_Async()
        {
            return SendEventAsync(_blink_animation, "b_disabled");
        }

        private void Blink_animation_BEnabled()
        {
            _blink_animation.StateMachine.SendEvent("b_enabled");
        }

        private Task Blink_animation_BEnabled_Async()
        {
            return SendEventAsync(_blink_animation, "b_enabled");
        }

        private void Close_btn_Up()
        {
            _close_btn.StateMachine.SendEvent("up");
        }

        private Task Close_btn_Up_Async()
        {
            return SendEventAsync(_close_btn, "up");
        }

        /// <summary>
        /// Box tier states, chosen through the ObjectiveType setter.
        /// </summary>
        private void Box_type_Bronze()
        {
            _box_type.StateMachine.SendEvent("bronze");
        }

        private Task Box_type_Bronze_Async()
        {
            return SendEventAsync(_box_type, "bronze");
        }

        private void Box_type_Silver()
        {
            _box_type.StateMachine.SendEvent("silver");
        }

        private Task Box_type_Silver_Async()
        {
            return SendEventAsync(_box_type, "silver");
        }

        private void Box_type_Gold()
        {
            _box_type.StateMachine.SendEvent("gold");
        }

        private Task Box_type_Gold_Async()
        {
            return SendEventAsync(_box_type, "gold");
        }

        /// <summary>
        /// Each lookup is relative to its parent, so the scene hierarchy must match. popup_content,
        /// close_btn, milestone_num and box_type sit under indication_objective. goto_btn and
        /// reward_ready_txt sit under popup_content, and btn_text and blink_animation sit under
        /// goto_btn. The base InitializeComponents runs only after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _indication_objective = _rootNode.FindById<ControlNode>("indication_objective");
            _popup_content = _indication_objective.FindById<ControlNode>("popup_content");
            _close_btn = _indication_objective.FindById<ButtonNode>("close_btn");
            _milestone_num = _indication_objective.FindById<TtfTextNode>("milestone_num");
            _box_type = _indication_objective.FindById<ControlNode>("box_type");
            _goto_btn = _popup_content.FindById<ButtonNode>("goto_btn");
            _reward_ready_txt = _popup_content.FindById<MultilineBitmapTextNode>("reward_ready_txt");
            _btn_text = _goto_btn.FindById<BitmapTextNode>("btn_text");
            _blink_animation = _goto_btn.FindById<ControlNode>("blink_animation");
            base.InitializeComponents();
        }
    }
}
