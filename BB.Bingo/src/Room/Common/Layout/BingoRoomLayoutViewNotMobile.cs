/*
 * Builds the non-mobile room layout from a scene object: it resolves named child nodes, wraps some
 * placeholders in extra nodes and registers them under string keys so other room views can be
 * placed into them by name. It then fits the content horizontally, using the end of the chat area
 * as left padding and the offset of _rack_pl_states as right padding, and centres and shrinks
 * _bff_ph to the width that remains. The same fit runs again on each display mode change until
 * disposal unsubscribes. Private helpers send named events to the _rack_pl_states state machine.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Nodes;
using BB.Bingo.Common.Nodes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Platform;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using PackageAttributes;

namespace BB.Bingo.Room.Common.Layout
{
    [SceneResource("builtin/bingo/bingo_game", "layout_notmobile.object")]
    internal class BingoRoomLayoutViewNotMobile : BingoRoomLayoutViewBase
    {
        /// <summary>
        /// These fields are only assigned in InitializeComponents, yet the constructor body uses
        /// them at once, so they must already be filled before that body runs.
        /// </summary>
        private ControlNode _layout_notmobile;
        private SpriteLayoutElementNode _bg_container;
        private ControlNode _under_room_ph;
        private ControlNode _chat_ph;
        private ControlNode _status_ph;
        private ControlNode _left_screen_ph;
        private ScreenAlignmentNode _sn_right_bottom;
        private ControlNode _right_screen_ph;
        private LinearLayoutGroupNode _content_layout;
        private ControlNode _power_up_ph;
        private ControlNode _power_up_shuffle_ph;
        private ControlNode _over_room_ph;
        private ControlNode _spinner_ph;
        private ControlNode _cancel_btn_ph;
        private SpriteNode _bg_sprite;
        private ControlNode _rack_pl_states;
        private ControlNode _user_list_ph;
        private SetBoundsLayoutElementNode _parent;
        private ContainerNode _rack_ph;
        private ParentAlignmentNode _middle_top_screen_ph;
        private ParentAlignmentNode _middle_center_screen_ph;
        private ParentAlignmentNode _middle_bottom_screen_ph;
        private ControlNode _balls_slider_ph;
        private ControlNode _wild_daub_progress_ph;
        private ControlNode _card_ph;
        private ControlNode _card_spacing;
        private ControlNode _header_ph;
        private ControlNode _pregame_rack_ph;
        private RasterizerNode _bff_mask;
        private ControlNode _over_bff_header_ph;
        private ControlNode _over_header_ph;
        private ControlNode _cards_anim_ph;
        private ControlNode _announcer_ph;
        private ControlNode _disconection_message_ph;
        private ControlNode _bff_ph;

        public BingoRoomLayoutViewNotMobile(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ScreenSettings screenSettings) : base(rootNode, contentManager)
        {
            // The stats and chat placeholders each get an extra ScalableNode built with the same
            // arguments, and the key points at that wrapper rather than the placeholder, so
            // content added under "stats" or "chat" goes through it; GetLeftPadding later reads
            // the chat wrapper's ScaleX.
            var statsANode = new ScalableNode(rootNode.Game, 0.8f, 1f, 1.3333334f, 1.5f, 0);
            _status_ph.AddChild(statsANode);
            RegisterNode("stats", statsANode);
            RegisterNode("user_list", _user_list_ph);

            var chatANode = new ScalableNode(rootNode.Game, 0.8f, 1f, 1.3333334f, 1.5f, 0);
            _chat_ph.AddChild(chatANode);
            RegisterNode("chat", chatANode);

            RegisterNode("card_layout", _card_ph);
            RegisterNode("cards_animations", _cards_anim_ph);
            RegisterNode("card_spasing_holder", _card_spacing);
            RegisterNode("purchase_cards_pregame_rack", _pregame_rack_ph);
            RegisterNode("purchse_bundles_base_view", _bff_ph);
            RegisterNode("header", _header_ph);
            RegisterNode("stars_over_header", _over_header_ph);
            RegisterNode("announcer", _announcer_ph);
            RegisterNode("cancel_button", _cancel_btn_ph);
            RegisterNode("power_up", _power_up_ph);
            // _wild_daub_progress_ph is registered here as "timer" and again below as
            // "wild_daub_progress", so both keys resolve to the same node.
            RegisterNode("timer", _wild_daub_progress_ph);
            RegisterNode("ball_slider", _balls_slider_ph);
            RegisterNode("disconection_message", _disconection_message_ph);
            RegisterNode("wild_daub_progress", _wild_daub_progress_ph);

            RegisterNode("left_screen", _left_screen_ph);
            RegisterNode("right_screen", _right_screen_ph);
            RegisterNode("middle_top_screen", _middle_top_screen_ph);
            RegisterNode("middle_center_screen", _middle_center_screen_ph);
            RegisterNode("middle_bottom_screen", _middle_bottom_screen_ph);
            
            // Two ReferenceRenderNode children go under _cards_anim_ph, which is itself registered
            // above as "cards_animations"; the xp node is added first, then the mod node.
            var xpAnimation = new ReferenceRenderNode(rootNode.Game);
            _cards_anim_ph.AddChild(xpAnimation);
            RegisterNode("xp_animations", xpAnimation);

            var modAnnouncements = new ReferenceRenderNode(rootNode.Game);
            _cards_anim_ph.AddChild(modAnnouncements);
            RegisterNode("mod_animations", modAnnouncements);

            RegisterNode("history_rack", _rack_ph);
            RegisterNode("rack_pl_states", _rack_pl_states);

            // The handler is removed in OnDispose, so the layout stops refitting once disposed.
            Game.GameView.DisplayModeChange += OnDisplayModeChange;

            // Init has to come after the registrations because GetLeftPadding looks up the "chat"
            // key through GetNode.
            Init(screenSettings);
        }

        public override SpriteNode BackgroundSpriteExt => _bg_sprite;
        public override ContainerNode OverRoomPlaceholder => _over_room_ph;
        /// <summary>
        /// This is _over_bff_header_ph, which SetPurchaseBundlesBaseViewPosition keeps at the same
        /// scale as _bff_ph.
        /// </summary>
        public override ContainerNode OverRoomMidPlaceholder => _over_bff_header_ph;
        public override ContainerNode UnderRoomPlaceholder => _under_room_ph;

        protected override void OnDispose()
        {
            base.OnDispose();
            Game.GameView.DisplayModeChange -= OnDisplayModeChange;
        }

        /// <summary>
        /// Nothing happens if the content root is no longer a component of the game. The padding is
        /// set first and the method waits one frame pass before reading the scissor width of
        /// _bff_mask, so the width used reflects the new padding. It returns no task, so the event
        /// raiser does not wait for the second step.
        /// </summary>
        private async void OnDisplayModeChange(DisplayMode displayMode)
        {
            if (!Game.HasComponent(Content.Root))
            {
                return;
            }

            _content_layout.LinearLayoutGroup.HorizontalPadding =
                new Size(GetLeftPadding(), GetRightPadding());

            await Game.NextFrameActionPass;

            SetPurchaseBundlesBaseViewPosition(
                _bff_mask.RasterizerModel.Scissor.Width);
        }

        /// <summary>
        /// Here the width is computed instead of read from the mask: screen width minus both
        /// paddings, which the Size holds as Width (left) and Height (right). For example, a 1920
        /// wide coordinate system with paddings 400 and 300 leaves 1220 for _bff_ph.
        /// </summary>
        private void Init(ScreenSettings screenSettings)
        {
            var layoutPadding = new Size(GetLeftPadding(), GetRightPadding());
            _content_layout.LinearLayoutGroup.HorizontalPadding = layoutPadding;
            SetPurchaseBundlesBaseViewPosition(screenSettings.CoordinateSystem.Width - layoutPadding.Height - layoutPadding.Width);
        }

        /// <summary>
        /// Centres _bff_ph at half the available width and scales it down uniformly only when it is
        /// wider than that width, never up; e.g. width 1220 with a 1525 wide bounding rect gives X
        /// 610 and scale 0.8, while a 1000 wide rect gets scale 1. The header placeholder copies
        /// the resulting scale so the two stay matched.
        /// </summary>
        private void SetPurchaseBundlesBaseViewPosition(int width)
        {
            _bff_ph.TransformModel.PositionX = width / 2f;

            if (_bff_ph.BoundingRect.Width > width)
            {
                var scale =
                    width / (float)_bff_ph.BoundingRect.Width;

                _bff_ph.TransformModel.Scale =
                    new Vector2D(scale, scale);
            }
            else
            {
                _bff_ph.TransformModel.Scale = Vector2D.One;
            }

            _over_bff_header_ph.TransformModel.Scale = _bff_ph.TransformModel.Scale;
        }

        private int GetRightPadding()
        {
            // The right padding is the magnitude of the X position of _rack_pl_states, truncated
            // to int, so an offset of -312.7 gives 312.
            return (int) Math.Abs(_rack_pl_states.TransformModel.PositionX);
        }

        private int GetLeftPadding()
        {
            var sn_chat = GetNode<ContainerNode>("chat");
            // The left padding is where the chat area ends: the placeholder's X plus its width
            // times the chat wrapper's ScaleX; e.g. X 20, width 300 and scale 0.8 give 260.
            return (int)(_chat_ph.TransformModel.PositionX + _chat_ph.BoundingRect.Width * sn_chat.TransformModel.ScaleX);
        }

        /// <summary>
        /// The plain helpers only send the event to the _rack_pl_states state machine, while the
        /// _Async versions return the task from SendEventAsync so a caller can wait on it.
        /// </summary>
        private void Rack_pl_states_Default()
        {
            _rack_pl_states.StateMachine.SendEvent("default");
        }

        private Task Rack_pl_states_Default_Async()
        {
            return SendEventAsync(_rack_pl_states, "default");
        }

        private void Rack_pl_states_Hide()
        {
            _rack_pl_states.StateMachine.SendEvent("hide");
        }

        private Task Rack_pl_states_Hide_Async()
        {
            return SendEventAsync(_rack_pl_states, "hide");
        }

        private void Rack_pl_states_HideStatic()
        {
            _rack_pl_states.StateMachine.SendEvent("hide_static");
        }

        private Task Rack_pl_states_HideStatic_Async()
        {
            return SendEventAsync(_rack_pl_states, "hide_static");
        }

        private void Rack_pl_states_Show()
        {
            _rack_pl_states.StateMachine.SendEvent("show");
        }

        private Task Rack_pl_states_Show_Async()
        {
            return SendEventAsync(_rack_pl_states, "show");
        }

        protected override void InitializeComponents()
        {
            // Lookups follow the scene hierarchy: each node is searched under a parent found
            // earlier, so a parent's line must stay above its children's, e.g. _bg_container
            // before _bg_sprite and _bff_mask before _bff_ph; the base part runs only after all of
            // them are set.
            _layout_notmobile = _rootNode.FindById<ControlNode>("layout_notmobile");
            _bg_container = _layout_notmobile.FindById<SpriteLayoutElementNode>("bg_container");
            _under_room_ph = _layout_notmobile.FindById<ControlNode>("under_room_ph");
            _chat_ph = _layout_notmobile.FindById<ControlNode>("chat_ph");
            _status_ph = _layout_notmobile.FindById<ControlNode>("status_ph");
            _left_screen_ph = _layout_notmobile.FindById<ControlNode>("left_screen_ph");
            _sn_right_bottom = _layout_notmobile.FindById<ScreenAlignmentNode>("sn_right_bottom");
            _right_screen_ph = _layout_notmobile.FindById<ControlNode>("right_screen_ph");
            _content_layout = _layout_notmobile.FindById<LinearLayoutGroupNode>("content_layout");
            _power_up_ph = _layout_notmobile.FindById<ControlNode>("power_up_ph");
            _power_up_shuffle_ph = _layout_notmobile.FindById<ControlNode>("power_up_shuffle_ph");
            _over_room_ph = _layout_notmobile.FindById<ControlNode>("over_room_ph");
            _spinner_ph = _layout_notmobile.FindById<ControlNode>("spinner_ph");
            _cancel_btn_ph = _layout_notmobile.FindById<ControlNode>("cancel_btn_ph");
            _bg_sprite = _bg_container.FindById<SpriteNode>("bg_sprite");
            _rack_pl_states = _sn_right_bottom.FindById<ControlNode>("rack_pl_states");
            _user_list_ph = _sn_right_bottom.FindById<ControlNode>("user_list_ph");
            _parent = _content_layout.FindById<SetBoundsLayoutElementNode>("parent");
            _rack_ph = _rack_pl_states.FindById<ContainerNode>("rack_ph");
            _middle_top_screen_ph = _parent.FindById<ParentAlignmentNode>("middle_top_screen_ph");
            _middle_center_screen_ph = _parent.FindById<ParentAlignmentNode>("middle_center_screen_ph");
            _middle_bottom_screen_ph = _parent.FindById<ParentAlignmentNode>("middle_bottom_screen_ph");
            _balls_slider_ph = _parent.FindById<ControlNode>("balls_slider_ph");
            _wild_daub_progress_ph = _parent.FindById<ControlNode>("wild_daub_progress_ph");
            _card_ph = _parent.FindById<ControlNode>("card_ph");
            _card_spacing = _parent.FindById<ControlNode>("card_spacing");
            _header_ph = _parent.FindById<ControlNode>("header_ph");
            _pregame_rack_ph = _parent.FindById<ControlNode>("pregame_rack_ph");
            _bff_mask = _parent.FindById<RasterizerNode>("bff_mask");
            _over_bff_header_ph = _parent.FindById<ControlNode>("over_bff_header_ph");
            _over_header_ph = _parent.FindById<ControlNode>("over_header_ph");
            _cards_anim_ph = _parent.FindById<ControlNode>("cards_anim_ph");
            _announcer_ph = _parent.FindById<ControlNode>("announcer_ph");
            _disconection_message_ph = _parent.FindById<ControlNode>("disconection_message_ph");
            _bff_ph = _bff_mask.FindById<ControlNode>("bff_ph");

            base.InitializeComponents();
        }
    }
}
