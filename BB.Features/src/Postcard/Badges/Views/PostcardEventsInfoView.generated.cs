/*
 * Binds the event badge info panel scene to code. InitializeComponents looks up the text, button,
 * placeholder and row nodes by id, and the constructor wires the info and close buttons and builds
 * three detail rows for the base class. Setting DataModel refills the rows, SetAnimationAxis
 * chooses between horizontal and vertical state sets, and the show and hide handlers pick a state
 * by event count. Every visual change is an event name sent to the state machine of the
 * info_states node, or of a button or sound node.
 */
using System;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V2;
using Monosyne.Actions;
using Monosyne.Scene.V3.ActionExtensions;
using Monosyne.Assets;
using Monosyne.Asset;
using Monosyne.Scene.V3;
using Monosyne.Fsm;
using Monosyne.Scene.V3.Fsm;
using Monosyne.Scene.V3.Widgets;
using Monosyne.BitmapFonts;
using Monosyne.Atlases;
using Monosyne.Spine;
using Monosyne.Particles;
using Monosyne.Json;
using Monosyne.Video;
using Monosyne.Timers;
using Monosyne.Scene.V3.Animations;
using Monosyne.Scene.V3.Fsm.ParametrizedSpine;
using Monosyne.Scene.V3.Fsm.Animations;
using PackageAttributes;
using Monosyne.Components;
using BB.Assets;
using BB.Features.CityEvents.Icons;
using BB.Features.CityEvents.Models;
using BB.MonosyneExt;
using Monosyne.Utils;
using System.Threading.Tasks;
using BB.Features.Badges;
using BB.Features.Badges.Views;
using BB.Features.Views;

namespace BB.Features.Postcard.Badges.Views
{
    /// <summary>
    /// The attribute ties this view to the badge_info.object scene under the badges event path.
    /// </summary>
    [SceneResource("builtin/features/badges/event", "badge_info.object")]
    public class PostcardEventsInfoView : EventsInfoViewBase, IPostcardEventsInfoView
    {
        /// <summary>
        /// Show and hide actions are indexed by event count minus one and capped at the last entry.
        /// SetAnimationAxis fills them.
        /// </summary>
        private Action[] _showStates;

        private Action[] _hideStates;

        /// <summary>
        /// The state sent when the info button is shown. It stays null until SetAnimationAxis runs.
        /// </summary>
        private Action _defaultState;
        /// <summary>
        /// The last model assigned. The click handlers read its event count, so it must be set
        /// before either button is pressed.
        /// </summary>
        private EventsInfoModel _dataModel;

        private BitmapTextNode _txt_time_left;
        private ControlNode _info_states;
        private ControlNode _badge_ph;
        private ControlNode _click_button_sound;
        private ButtonNode _btn_info;
        private MultilineBitmapTextNode _txt_dsc_0;
        private ContainerNode _item_0;
        private MultilineBitmapTextNode _txt_dsc_1;
        private ContainerNode _item_1;
        private ButtonNode _btn_close;
        private MultilineBitmapTextNode _txt_dsc_2;
        private ContainerNode _item_2;

        public PostcardEventsInfoView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ICityEventIconFactory cityEventIconFactory)
            : base(rootNode, contentManager, cityEventIconFactory)
        {
            // The node fields used here are assigned in InitializeComponents, which has to run
            // before this body.
            _btn_info.Clicked += BtnInfoOnClicked;
            _btn_close.Clicked += BtnCloseOnClicked;
            // Row order follows item_0 to item_2, so event i from the model lands in item_i and at
            // most three events are shown.
            EventItems = new[]
                         {
                             new EventDetailsView(_item_0, _txt_dsc_0),
                             new EventDetailsView(_item_1, _txt_dsc_1),
                             new EventDetailsView(_item_2, _txt_dsc_2)
                         };
        }

        /// <summary>
        /// Set once in the constructor, and the base reads it to clear and fill rows.
        /// </summary>
        protected override EventDetailsView[] EventItems { get; }

        public EventsInfoModel DataModel
        {
            get { return _dataModel; }
            // Each assignment starts a new fill, which supersedes any fill still loading icons.
            set
            {
                _dataModel = value;
                FillEventDetails(_dataModel);
            }
        }

        /// <summary>
        /// Each call replaces the time text with a freshly formatted value.
        /// </summary>
        public void SetTimeLeft(long timeleft)
        {
            var time = BB.Utils.TimeFormatter.ToShortDescriptionString(timeleft);
            _txt_time_left.SetText(time);
        }

        /// <summary>
        /// Badge views go under the badge_ph placeholder, apart from the info_states panel.
        /// </summary>
        public void AddBadge(IRoomEventBadgeView badgeView)
        {
            _badge_ph.AddChild(badgeView);
        }

        /// <summary>
        /// Must be called before ShowInfoBtn or a button click, since both go through the arrays
        /// and default state set here.
        /// </summary>
        public void SetAnimationAxis(AnimationAxis direction)
        {
            // Only Vertical selects the vertical set, and any other axis value uses the horizontal
            // states.
            switch (direction)
            {
                case AnimationAxis.Vertical:
                    SetVerticalStates();
                    break;
                default:
                    SetHorizontalStates();
                    break;
            }
        }

        protected override void ShowInfoBtn()
        {
            // Sends the default state of the chosen axis, for example default_vertical after
            // SetAnimationAxis(Vertical).
            _defaultState();
        }

        protected override void HideInfoBtn()
        {
            // Hiding uses the same empty state for both axes.
            Info_states_Empty();
        }

        protected override void OnDispose()
        {
            // The handlers are detached before the base cancels pending icon loads.
            _btn_info.Clicked -= BtnInfoOnClicked;
            _btn_close.Clicked -= BtnCloseOnClicked;
            base.OnDispose();
        }

        private void BtnCloseOnClicked()
        {
            HideEventsDetails(_dataModel.Events.Length);
        }

        private void BtnInfoOnClicked()
        {
            ShowEventsDetails(_dataModel.Events.Length);
        }

        private void ShowEventsDetails(int count)
        {
            // Worked example: 2 events give index 1, the show-two state. 5 events give Math.Min(4,
            // 2) = 2, the show-three state. 1 event gives index 0, the empty state.
            _showStates[Math.Min(count - 1, _showStates.Length - 1)]();
        }

        private void HideEventsDetails(int count)
        {
            // Mirrors ShowEventsDetails with the hide states, so the panel closes with the
            // animation matching the count it opened with, provided the model has not changed in
            // between.
            _hideStates[Math.Min(count - 1, _hideStates.Length - 1)]();
        }

        private void SetVerticalStates()
        {
            // Index 0 is the empty state for a single event, and indices 1 and 2 serve two events
            // and three or more events.
            _showStates = new Action[]
                          {
                              Info_states_Empty,
                              Info_states_InfoShow2Vertical,
                              Info_states_InfoShow3Vertical
                          };
            _hideStates = new Action[]
                          {
                              Info_states_Empty,
                              Info_states_InfoHide2Vertical,
                              Info_states_InfoHide3Vertical
                          };

            _defaultState = Info_states_DefaultVertical;
        }

        private void SetHorizontalStates()
        {
            // Same layout as the vertical set, using the horizontal event names.
            _showStates = new Action[]
                          {
                              Info_states_Empty,
                              Info_states_InfoShow2,
                              Info_states_InfoShow3
                          };
            _hideStates = new Action[]
                          {
                              Info_states_Empty,
                              Info_states_InfoHide2,
                              Info_states_InfoHide3
                          };
            _defaultState = Info_states_Default;
        }

        /// <summary>
        /// Each pair below sends one event name to a node's state machine. The plain method fires
        /// it directly, and the _Async one returns the Task from SendEventAsync for the same node
        /// and event.
        /// </summary>
        private void Info_states_Default()
        {
            _info_states.StateMachine.SendEvent("default");
        }
        private Task Info_states_Default_Async()
        {
            return SendEventAsync(_info_states, "default");
        }

        private void Info_states_InfoShow2()
        {
            _info_states.StateMachine.SendEvent("info_show_2");
        }
        private Task Info_states_InfoShow2_Async()
        {
            return SendEventAsync(_info_states, "info_show_2");
        }

        /// <summary>
        /// The static states for two and three events follow the same pattern, and the show and
        /// hide sets above do not include them.
        /// </summary>
        private void Info_states_InfoStatic2()
        {
            _info_states.StateMachine.SendEvent("info_static_2");
        }
        private Task Info_states_InfoStatic2_Async()
        {
            return SendEventAsync(_info_states, "info_static_2");
        }

        private void Info_states_InfoHide2()
        {
            _info_states.StateMachine.SendEvent("info_hide_2");
        }
        private Task Info_states_InfoHide2_Async()
        {
            return SendEventAsync(_info_states, "info_hide_2");
        }

        private void Info_states_InfoShow3()
        {
            _info_states.StateMachine.SendEvent("info_show_3");
        }
        private Task Info_states_InfoShow3_Async()
        {
            return SendEventAsync(_info_states, "info_show_3");
        }

        private void Info_states_InfoStatic3()
        {
            _info_states.StateMachine.SendEvent("info_static_3");
        }
        private Task Info_states_InfoStatic3_Async()
        {
            return SendEventAsync(_info_states, "info_static_3");
        }

        private void Info_states_InfoHide3()
        {
            _info_states.StateMachine.SendEvent("info_hide_3");
        }
        private Task Info_states_InfoHide3_Async()
        {
            return SendEventAsync(_info_states, "info_hide_3");
        }

        private void Info_states_DefaultVertical()
        {
            _info_states.StateMachine.SendEvent("default_vertical");
        }
        private Task Info_states_DefaultVertical_Async()
        {
            return SendEventAsync(_info_states, "default_vertical");
        }

        private void Info_states_InfoShow2Vertical()
        {
            _info_states.StateMachine.SendEvent("info_show_2_vertical");
        }
        private Task Info_states_InfoShow2Vertical_Async()
        {
            return SendEventAsync(_info_states, "info_show_2_vertical");
        }

        private void Info_states_InfoStatic2Vertical()
        {
            _info_states.StateMachine.SendEvent("info_static_2_vertical");
        }
        private Task Info_states_InfoStatic2Vertical_Async()
        {
            return SendEventAsync(_info_states, "info_static_2_vertical");
        }

        private void Info_states_InfoHide2Vertical()
        {
            _info_states.StateMachine.SendEvent("info_hide_2_vertical");
        }
        private Task Info_states_InfoHide2Vertical_Async()
        {
            return SendEventAsync(_info_states, "info_hide_2_vertical");
        }

        private void Info_states_InfoShow3Vertical()
        {
            _info_states.StateMachine.SendEvent("info_show_3_vertical");
        }
        private Task Info_states_InfoShow3Vertical_Async()
        {
            return SendEventAsync(_info_states, "info_show_3_vertical");
        }

        private void Info_states_InfoStatic3Vertical()
        {
            _info_states.StateMachine.SendEvent("info_static_3_vertical");
        }
        private Task Info_states_InfoStatic3Vertical_Async()
        {
            return SendEventAsync(_info_states, "info_static_3_vertical");
        }

        private void Info_states_InfoHide3Vertical()
        {
            _info_states.StateMachine.SendEvent("info_hide_3_vertical");
        }
        private Task Info_states_InfoHide3Vertical_Async()
        {
            return SendEventAsync(_info_states, "info_hide_3_vertical");
        }

        /// <summary>
        /// Sent both for a single event in the show and hide sets and when HideInfoBtn runs for one
        /// or no events.
        /// </summary>
        private void Info_states_Empty()
        {
            _info_states.StateMachine.SendEvent("empty");
        }
        private Task Info_states_Empty_Async()
        {
            return SendEventAsync(_info_states, "empty");
        }

        /// <summary>
        /// The remaining pairs target btn_info, btn_close and click_button_sound instead of
        /// info_states.
        /// </summary>
        private void Btn_info_Up()
        {
            _btn_info.StateMachine.SendEvent("up");
        }
        private Task Btn_info_Up_Async()
        {
            return SendEventAsync(_btn_info, "up");
        }

        private void Btn_close_Up()
        {
            _btn_close.StateMachine.SendEvent("up");
        }
        private Task Btn_close_Up_Async()
        {
            return SendEventAsync(_btn_close, "up");
        }

        private void Click_button_sound_Off()
        {
            _click_button_sound.StateMachine.SendEvent("off");
        }
        private Task Click_button_sound_Off_Async()
        {
            return SendEventAsync(_click_button_sound, "off");
        }

        private void Click_button_sound_On()
        {
            _click_button_sound.StateMachine.SendEvent("on");
        }
        private Task Click_button_sound_On_Async()
        {
            return SendEventAsync(_click_button_sound, "on");
        }

        protected override void InitializeComponents()
        {
            // Top-level nodes are found from the root, while the buttons, description texts and
            // row containers are found under info_states.
            _txt_time_left = _rootNode.FindById<BitmapTextNode>("txt_time_left");
            _info_states = _rootNode.FindById<ControlNode>("info_states");
            _badge_ph = _rootNode.FindById<ControlNode>("badge_ph");
            _click_button_sound = _rootNode.FindById<ControlNode>("click_button_sound");

            _btn_info = _info_states.FindById<ButtonNode>("btn_info");
            _txt_dsc_0 = _info_states.FindById<MultilineBitmapTextNode>("txt_dsc_0");
            _item_0 = _info_states.FindById<ContainerNode>("item_0");
            _txt_dsc_1 = _info_states.FindById<MultilineBitmapTextNode>("txt_dsc_1");
            _item_1 = _info_states.FindById<ContainerNode>("item_1");
            _btn_close = _info_states.FindById<ButtonNode>("btn_close");
            _txt_dsc_2 = _info_states.FindById<MultilineBitmapTextNode>("txt_dsc_2");
            _item_2 = _info_states.FindById<ContainerNode>("item_2");
            // Base initialization runs after every field here has been assigned.
            base.InitializeComponents();
        }
    }
}
