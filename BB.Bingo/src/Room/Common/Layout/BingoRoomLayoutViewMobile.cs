/*
 * Builds the mobile bingo room layout from a scene object. It looks up each placeholder node by
 * id, registers the nodes under string keys with the base layout view, and then sizes the content
 * area and the bundle purchase view to the screen. When the device reports padding as available,
 * padded variants of the stats, user list, chat, card and bundle placeholders are registered
 * instead of the plain ones. The constructor fixes the order of work: lookups first, then
 * RegisterNodes, then Init, because Init reads nodes back by the keys RegisterNodes assigned. Two
 * extra render nodes for XP and mod animations are created in code and placed under the cards
 * animation placeholder.
 */
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Device;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using BB.MonosyneExt;
using PackageAttributes;

namespace BB.Bingo.Room.Common.Layout
{
    /// <summary>
    /// The attribute names the scene package and object this layout is read from; every id looked
    /// up in the constructor is expected to exist in that object.
    /// </summary>
    [SceneResource("builtin/bingo/bingo_game", "layout_mobile.object")]
    internal class BingoRoomLayoutViewMobile : BingoRoomLayoutViewBase
    {
        private readonly ContainerNode _leftScreenPlaceholder;
        private readonly ContainerNode _middleTopScreenPlaceholder;
        private readonly ContainerNode _middleCenterScreenPlaceholder;
        private readonly ContainerNode _middleBottomScreenPlaceholder;
        private readonly ContainerNode _rightScreenPlaceholder;
        private readonly ContainerNode _underRoomPlaceholder;
        private readonly ContainerNode _powerupPlaceholder;
        private readonly ContainerNode _userListPlaceholder;
        private readonly ContainerNode _chatPlaceholder;
        private readonly ContainerNode _statusPlaceholder;
        /// <summary>
        /// Padded alternates of the user list, chat and status slots. Only one node of each pair is
        /// registered, chosen by IScreenInfo.IsPaddingAvailable.
        /// </summary>
        private readonly ContainerNode _userListPlaceholderPadded;
        private readonly ContainerNode _chatPlaceholderPadded;
        private readonly ContainerNode _statusPlaceholderPadded;
        /// <summary>
        /// Linear layout group whose horizontal padding Init sets so the content clears the user
        /// list.
        /// </summary>
        private readonly LinearLayoutGroupNode _contentLayout;
        private readonly ContainerNode _overRoomPlaceholder;
        private readonly ContainerNode _cancelButtonPlaceholder;
        private readonly SpriteNode _backgroundSprite;
        private readonly ContainerNode _cardSpacing;
        private readonly ContainerNode _headerPlaceholder;
        private readonly ContainerNode _pregameRackPlaceholder;
        private readonly ContainerNode _overBffHeaderPlaceholder;
        private readonly ContainerNode _overHeaderPlaceholder;
        private readonly ContainerNode _announcerPlaceholder;
        private readonly ContainerNode _disconnectionMessagePlaceholder;
        private readonly ContainerNode _ballsSliderPlaceholder;
        private readonly ContainerNode _wildDaubProgressPlaceholder;
        private readonly ContainerNode _bffPlaceholder;
        private readonly ContainerNode _bffPlaceholderPadded;
        private readonly ContainerNode _cardPlaceholder;
        private readonly ContainerNode _cardPlaceholderPadded;
        private readonly ContainerNode _cardsAnimationPlaceholder;

        /// <summary>
        /// rootNode and contentManager are passed to the base view. screenSettings and screenInfo
        /// are used only during construction and are not stored.
        /// </summary>
        public BingoRoomLayoutViewMobile(ContainerNode rootNode, IHierarchicContentManager contentManager, ScreenSettings screenSettings, IScreenInfo screenInfo)
            : base(rootNode, contentManager) {
            _leftScreenPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("left_screen_ph");
            _middleTopScreenPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("middle_top_screen_ph");
            _middleCenterScreenPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("middle_center_screen_ph");
            _middleBottomScreenPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("middle_bottom_screen_ph");
            _rightScreenPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("right_screen_ph");
            _underRoomPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("under_room_ph");
            _powerupPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("power_up_ph");
            _userListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("user_list_ph");
            _chatPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("chat_ph");
            _statusPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("status_ph");

            _userListPlaceholderPadded = rootNode.FindByIdAndVerify<ContainerNode>("user_list_ph_padded");
            _chatPlaceholderPadded = rootNode.FindByIdAndVerify<ContainerNode>("chat_ph_padded");
            _statusPlaceholderPadded = rootNode.FindByIdAndVerify<ContainerNode>("status_ph_padded");
            _contentLayout = rootNode.FindByIdAndVerify<LinearLayoutGroupNode>("content_layout");

            _overRoomPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("over_room_ph");
            _cancelButtonPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("cancel_btn_ph");
            _backgroundSprite = rootNode.FindByIdAndVerify<SpriteNode>("bg_sprite");
            _cardSpacing = rootNode.FindByIdAndVerify<ContainerNode>("card_spacing");
            _headerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("header_ph");

            _pregameRackPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("pregame_rack_ph");
            _overBffHeaderPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("over_bff_header_ph");
            _overHeaderPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("over_header_ph");
            _announcerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("announcer_ph");
            _disconnectionMessagePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("disconection_message_ph");
            _ballsSliderPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("balls_slider_ph");
            _wildDaubProgressPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("wild_daub_progress_ph");
            _bffPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bff_ph");

            _bffPlaceholderPadded = rootNode.FindByIdAndVerify<ContainerNode>("bff_ph_padded");
            _cardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("card_ph");
            _cardPlaceholderPadded = rootNode.FindByIdAndVerify<ContainerNode>("card_ph_padded");
            _cardsAnimationPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("cards_anim_ph");
            // Registration needs every field assigned above, and Init needs the registered keys,
            // so these two calls must stay in this order at the end.
            RegisterNodes(rootNode, screenInfo);
            Init(screenSettings);
        }

        private void RegisterNodes(ContainerNode rootNode, IScreenInfo screenInfo) {
            RegisterNode("cards_animations", _cardsAnimationPlaceholder);
            RegisterNode("card_spasing_holder", _cardSpacing);
            RegisterNode("purchase_cards_pregame_rack", _pregameRackPlaceholder);
            RegisterNode("header", _headerPlaceholder);
            RegisterNode("stars_over_header", _overHeaderPlaceholder);
            RegisterNode("announcer", _announcerPlaceholder);
            RegisterNode("cancel_button", _cancelButtonPlaceholder);
            RegisterNode("power_up", _powerupPlaceholder);
            // The wild daub progress placeholder is registered under two keys, "timer" here and
            // "wild_daub_progress" below, so both names resolve to the same node.
            RegisterNode("timer", _wildDaubProgressPlaceholder);
            RegisterNode("ball_slider", _ballsSliderPlaceholder);
            RegisterNode("disconection_message", _disconnectionMessagePlaceholder);
            RegisterNode("wild_daub_progress", _wildDaubProgressPlaceholder);
            RegisterNode("left_screen", _leftScreenPlaceholder);
            RegisterNode("right_screen", _rightScreenPlaceholder);
            RegisterNode("middle_top_screen", _middleTopScreenPlaceholder);
            RegisterNode("middle_center_screen", _middleCenterScreenPlaceholder);
            RegisterNode("middle_bottom_screen", _middleBottomScreenPlaceholder);

            // When padding is available, the padded node is registered under "stats" and the plain
            // one gets no key. The same choice repeats for the next four slots.
            var statusPlaceholder = screenInfo.IsPaddingAvailable ? _statusPlaceholderPadded : _statusPlaceholder;
            RegisterNode("stats", statusPlaceholder);

            var userListPlaceholder = screenInfo.IsPaddingAvailable ? _userListPlaceholderPadded : _userListPlaceholder;
            RegisterNode("user_list", userListPlaceholder);

            var chatPlaceholder = screenInfo.IsPaddingAvailable ? _chatPlaceholderPadded : _chatPlaceholder;
            RegisterNode("chat", chatPlaceholder);

            var cardsPlaceholder = screenInfo.IsPaddingAvailable ? _cardPlaceholderPadded : _cardPlaceholder;
            RegisterNode("card_layout", cardsPlaceholder);

            var bffPlaceholder = screenInfo.IsPaddingAvailable ? _bffPlaceholderPadded : _bffPlaceholder;
            RegisterNode("purchse_bundles_base_view", bffPlaceholder);

            // This node is created in code rather than found in the scene. It is added as a child
            // of the cards animation placeholder before being registered as "xp_animations".
            var xpAnimationPlaceholder = new ReferenceRenderNode(rootNode.Game);
            _cardsAnimationPlaceholder.AddChild(xpAnimationPlaceholder);
            RegisterNode("xp_animations", xpAnimationPlaceholder);

            var modAnimationPlaceholder = new ReferenceRenderNode(rootNode.Game);
            _cardsAnimationPlaceholder.AddChild(modAnimationPlaceholder);
            RegisterNode("mod_animations", modAnimationPlaceholder);
        }

        /// <summary>
        /// These overrides hand the base view the scene nodes it asks for. The mid placeholder over
        /// the room maps to the over-BFF-header node.
        /// </summary>
        public override SpriteNode BackgroundSpriteExt => _backgroundSprite;
        public override ContainerNode OverRoomPlaceholder => _overRoomPlaceholder;
        public override ContainerNode OverRoomMidPlaceholder => _overBffHeaderPlaceholder;
        public override ContainerNode UnderRoomPlaceholder => _underRoomPlaceholder;

        private void Init(ScreenSettings screenSettings) {
            // The user list is read back through its key, so this gets whichever of the padded or
            // plain node RegisterNodes chose.
            var userListPlaceholder = GetNode<ContainerNode>("user_list");
            // The offset is the user list's right edge: its width plus its X position, with the
            // second component set to 0. For a list 200 wide at X 20, the offset is 220.
            var offset = new Size((int)(userListPlaceholder.BoundingRect.Width + userListPlaceholder.TransformModel.PositionX), 0);
            _contentLayout.LinearLayoutGroup.HorizontalPadding = offset;
            // Because offset.Height is 0, the width passed on is the coordinate system width minus
            // the user list edge. With a width of 1280 and the 220 offset above, the bundle view
            // gets 1060.
            SetBffPosition(screenSettings.CoordinateSystem.Width - offset.Height - offset.Width);
        }

        private void SetBffPosition(int width) {
            var bffBaseView = GetNode<ContainerNode>("purchse_bundles_base_view");
            // Places the view at half the available width, which is 530 for a width of 1060.
            bffBaseView.TransformModel.PositionX = width / 2f;

            // The view is only ever shrunk. A view wider than the space is scaled uniformly to
            // fit, so 1200 wide into 1060 gives 1060/1200 ≈ 0.883. A narrower view is kept at full
            // scale and never enlarged.
            if (bffBaseView.BoundingRect.Width > width) {
                var scale = width / (float)bffBaseView.BoundingRect.Width;
                bffBaseView.TransformModel.Scale = new Vector2D(scale, scale);
            }
            else {
                bffBaseView.TransformModel.Scale = Vector2D.One;
            }

            // The header overlay copies the bundle view's scale so the two stay the same size.
            _overHeaderPlaceholder.TransformModel.Scale = bffBaseView.TransformModel.Scale;
        }
    }
}
