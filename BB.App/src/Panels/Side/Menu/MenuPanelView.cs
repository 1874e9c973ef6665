/*
 * Builds and drives the side menu popup from a scene tree that is looked up once, by node id, in
 * the constructor. Menu rows are shown or hidden through calls made after construction; each call
 * that changes which rows are visible also recalculates the scroll area. Clicks either close the
 * popup with a MenuPanelResult value or raise an event and leave the popup open. Five checkbox
 * buttons forward their state changes as events. The rows live inside a ScrollAreaNode whose
 * viewport and content height are rebuilt by InvalidateScroll, including whenever the display mode
 * changes.
 */
using System;
using System.Linq;
using BB.Features.Assets.Common;
using BB.Features.Models.Bonus.BingoPoints;
using BB.Features.User.Avatar.Views;
using BB.Features.VipChat.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.ScreenTracking;
using BB.UI;
using BB.Assets;
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Layouts;
using Monosyne.Platform;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Panels.Side.Menu
{
    [ScreenTracking("SideMenu")]
    public class MenuPanelView : Popup<MenuPanelResult>, IMenuPanelView
    {
        /// <summary>
        /// Upper limit for the bingo points and gift center badges; a larger value is shown as
        /// "99+". The tournament badge has no such cap.
        /// </summary>
        private const int MaxVisibleValue = 99;

        /// <summary>
        /// Avatar widget created by the factory and attached under _avatar. It is removed and
        /// disposed in OnDispose.
        /// </summary>
        private readonly IUserAvatarView _userAvatarView;

        /// <summary>
        /// Created in the constructor rather than found in the tree, and it takes over _content.
        /// InvalidateScroll sizes it from _contentContainer, and the tooltip components use it.
        /// </summary>
        private readonly ScrollAreaNode _scroll;
        private readonly ContainerNode _contentContainer;

        /// <summary>
        /// Used only by InvalidateScroll. Its Y scale converts layout bounds into the height given
        /// to the scroll area.
        /// </summary>
        private readonly Scaler _scaler;

        /// <summary>
        /// These two checkboxes stay private; their state reaches callers only through events, or
        /// through IsPersonalizedAdsToggleTurnedOn.
        /// </summary>
        private readonly ButtonAsCheckbox _fullScreenCheckbox;
        private readonly ButtonAsCheckbox _friendRequestCheckbox;
        private readonly ButtonAsCheckbox _personalizedAdsCheckbox;

        /// <summary>
        /// The "panel" node under the root "progress" bar. Its states ("ingame"/"default") are set
        /// by SetMenuMode.
        /// </summary>
        private readonly ControlNode _panel;

        /// <summary>
        /// Badge nodes switched between "show_amount" and "hide"; the *AmountTxt fields below hold
        /// their text.
        /// </summary>
        private readonly ControlNode _bingoPointsButtonAmount;
        private readonly ControlNode _giftCenterButtonAmount;
        private readonly ControlNode _dailyTournamentButtonAmount;

        /// <summary>
        /// Holds the user avatar view; its bounding size at construction time sets the avatar's
        /// size.
        /// </summary>
        private readonly ContainerNode _avatar;

        /// <summary>
        /// Menu rows that this class hides or shows through HideLayoutNode/ShowLayoutNode, so the
        /// layout group reflows around them.
        /// </summary>
        private readonly BoundsLayoutElementNode _dailyTournament;
        private readonly BoundsLayoutElementNode _giftCenter;
        private readonly BoundsLayoutElementNode _vipChatBox;
        private readonly BoundsLayoutElementNode _bingoPoints;
        private readonly BoundsLayoutElementNode _fullScreen;
        private readonly BoundsLayoutElementNode _connect;
        private readonly BoundsLayoutElementNode _logout;
        private readonly BoundsLayoutElementNode _slots;

        private readonly ButtonNode _logoutButton;
        private readonly BoundsLayoutElementNode _friendRequestNotification;

        private readonly AbstractTextRendererNode _userId;
        private readonly AbstractTextRendererNode _version;
        private readonly AbstractTextRendererNode _xpTxt;
        private readonly AbstractTextRendererNode _bingoPointsButtonAmountTxt;
        private readonly AbstractTextRendererNode _giftCenterButtonAmountTxt;
        private readonly AbstractTextRendererNode _dailyTournamentButtonAmountTxt;
        private readonly ProgressBarNode _progress;
        private readonly ProgressBarNode _progressXp;

        private readonly AbstractTextRendererNode _room;
        private readonly LinearLayoutGroupNode _content;

        private readonly WidgetNode _touchCont;
        private readonly ButtonNode _inventory;

        /// <summary>
        /// State holders toggled between "hidden" and "visible" (and "with_gift" for the connect
        /// gift) instead of being removed from the layout.
        /// </summary>
        private readonly IControlComponentHolder _returnToMapControl;
        private readonly IControlComponentHolder _inventoryButtonControl;
        private readonly BoundsLayoutElementNode _personalizedAdsMenuItemNode;
        private readonly IControlComponentHolder _connectGiftStates;
        /// <summary>
        /// Kept only so each tooltip component can be given the input manager.
        /// </summary>
        private readonly InputManager _inputManager;

        public ButtonAsCheckbox MusicCheckbox { get; }
        public ButtonAsCheckbox SoundCheckbox { get; }
        public ButtonAsCheckbox VoiceCheckbox { get; }
        public ContainerNode SlotsPlaceholder => _slots;
        public IVipChatUnreadMessagesComponent UnreadMessagesComponent { get; }
        /// <summary>
        /// Reads the current state of the personalized ads checkbox, which is otherwise private.
        /// </summary>
        public bool IsPersonalizedAdsToggleTurnedOn => _personalizedAdsCheckbox.State;

        /// <summary>
        /// Counts touch-up events on the info panel's touch area; see OnTouchEvent.
        /// </summary>
        private int _secretAreaClicksAmount;

        /// <summary>
        /// Assigned during construction by SetupPersonalizedAdsMenuItemTooltip, so it is non-null
        /// once the constructor returns.
        /// </summary>
        private MenuPanelTooltipComponent _personalizedAdsTooltipComponent;

        /// <summary>
        /// Each event starts with a no-op handler, so raising it without subscribers does not
        /// throw.
        /// </summary>
        public event Action<bool> FullscreenSettingChanged = _ => { };
        public event Action<bool> VoiceSettingChanged = _ => { };
        public event Action<bool> MusicSettingChanged = _ => { };
        public event Action<bool> SoundSettingChanged = _ => { };
        public event Action<bool> FriendRequestNotificationSettingChanged = _ => { };
        public event Action SupportClicked = () => { };
        public event Action LogoutClicked = () => { };
        public event Action SecretClicked = () => { };
        public event Action PersonalizedAdsToggleOffClicked = () => { };
        public event Action PanelShowed = () => { };

        /// <summary>
        /// The ids below must exist, because FindByIdAndVerify is used for nearly every lookup. The
        /// order matters further down: _content is moved into the scroll area, and the scroll must
        /// exist before the tooltips are created.
        /// </summary>
        public MenuPanelView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory, ICommonSounds commonSounds,
            Func<IControlComponentHolder, AbstractTextRendererNode, IVipChatUnreadMessagesComponent>
                unreadMessagesComponentFactory, InputManager inputManager) : base(rootNode, contentManager)
        {
            // The lookups follow the tree: root "progress" contains "panel", which holds
            // "content_container", which holds the "content" layout group with the menu rows.
            this._inputManager = inputManager;
            this._progress = rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
            this._panel = this._progress.FindByIdAndVerify<ControlNode>("panel");
            this._contentContainer = this._panel.FindByIdAndVerify<ContainerNode>("content_container");

            this._inventory = this._panel.FindByIdAndVerify<ButtonNode>("inventory");


            var closeButton = this._panel.FindByIdAndVerify<ButtonNode>("back");

            this._room = this._panel.FindByIdAndVerify<AbstractTextRendererNode>("room");

            var returnToMapButton = this._panel.FindByIdAndVerify<ButtonNode>("return_to_map");
            this._returnToMapControl = this._panel.FindByIdAndVerify<IControlComponentHolder>("return_to_map_btn");
            this._inventoryButtonControl = this._inventory.FindByIdAndVerify<IControlComponentHolder>("inv_button");

            this._content = this._contentContainer.FindByIdAndVerify<LinearLayoutGroupNode>("content");
            var scrollBar = this._panel.FindByIdAndVerify<ContainerNode>("scroll_bar_container")
                .FindByIdAndVerify<SpriteScrollBarNode>("scroll_bar");

            this._avatar = this._inventory.FindByIdAndVerify<ContainerNode>("avatar");

            this._progressXp = this._inventory.FindByIdAndVerify<ProgressBarNode>("progress_xp");

            this._xpTxt = this._inventory.FindByIdAndVerify<AbstractTextRendererNode>("xp_txt");

            this._fullScreen = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("fullscreen");
            this._friendRequestNotification =
                this._content.FindByIdAndVerify<BoundsLayoutElementNode>("notification");

            var fullScreenButton = this._fullScreen.FindByIdAndVerify<ButtonNode>("fullscreen_btn");
            var fullScreenButtonCheck = fullScreenButton.FindByIdAndVerify<ControlNode>("check");

            var hdModeButton = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("hdmode");

            var voiceButton = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("voice")
                .FindByIdAndVerify<ButtonNode>("voice_btn");
            var voiceButtonCheck = voiceButton.FindByIdAndVerify<ControlNode>("check");

            var soundButton = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("sound")
                .FindByIdAndVerify<ButtonNode>("sound_btn");
            var soundButtonCheck = soundButton.FindByIdAndVerify<ControlNode>("check");

            var musicButton = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("music")
                .FindByIdAndVerify<ButtonNode>("music_btn");
            var musicButtonCheck = musicButton.FindByIdAndVerify<ControlNode>("check");

            this._dailyTournament =
                this._content.FindByIdAndVerify<BoundsLayoutElementNode>("daily_tournament");
            var dailyTournamentButton = this._dailyTournament.FindByIdAndVerify<ButtonNode>("daily_tournament_btn");

            this._giftCenter = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("gift_center");
            var giftCenterButton = this._giftCenter.FindByIdAndVerify<ButtonNode>("gift_center_btn");


            this._bingoPoints = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("bingo_points");
            var bingoPointsButton = this._bingoPoints.FindByIdAndVerify<ButtonNode>("bingo_points_btn");

            this._connect = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("connect");
            var connectButton = this._connect.FindByIdAndVerify<ButtonNode>("connect_btn");
            this._connectGiftStates = this._connect.FindByIdAndVerify<IControlComponentHolder>("connect_gift");

            this._logout = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("generic_logout");
            this._logoutButton = this._logout.FindByIdAndVerify<ButtonNode>("generic_logout_btn");

            var supportButton =
                this._content.FindByIdAndVerify<BoundsLayoutElementNode>("support")
                    .FindByIdAndVerify<ButtonNode>("support_btn");
            var aboutButton =
                this._content.FindByIdAndVerify<BoundsLayoutElementNode>("about")
                    .FindByIdAndVerify<ButtonNode>("about_btn");
            var infoPanel = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("info");
            this._touchCont = infoPanel.FindByIdAndVerify<WidgetNode>("touch_cont");

            var dailySpinMenuItem = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("daily_spin");

            this._userId = infoPanel.FindByIdAndVerify<AbstractTextRendererNode>("user_id");
            this._version = infoPanel.FindByIdAndVerify<AbstractTextRendererNode>("version");

            this._bingoPointsButtonAmount = bingoPointsButton.FindByIdAndVerify<ControlNode>("amount");
            this._bingoPointsButtonAmountTxt =
                this._bingoPointsButtonAmount.FindByIdAndVerify<AbstractTextRendererNode>("amount_txt");

            this._giftCenterButtonAmount = giftCenterButton.FindByIdAndVerify<ControlNode>("amount");
            this._giftCenterButtonAmountTxt =
                this._giftCenterButtonAmount.FindByIdAndVerify<AbstractTextRendererNode>("amount_txt");

            this._dailyTournamentButtonAmount = dailyTournamentButton.FindByIdAndVerify<ControlNode>("amount");
            this._dailyTournamentButtonAmountTxt =
                this._dailyTournamentButtonAmount.FindById<AbstractTextRendererNode>("amount_txt");

            this._vipChatBox = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("vip_chat_box");
            var vipChatButton = this._vipChatBox.FindByIdAndVerify<AbstractButtonNode>("vip_box_btn");
            var vipChatAmount = vipChatButton.FindByIdAndVerify<IControlComponentHolder>("amount");
            var amountTextRenderer =
                vipChatButton.FindByIdAndVerify<AbstractTextRendererNode>("amount_txt");
            // The factory receives the VIP chat badge's state holder and text node, and builds the
            // object exposed as UnreadMessagesComponent.
            this.UnreadMessagesComponent = unreadMessagesComponentFactory(vipChatAmount, amountTextRenderer);

            this._personalizedAdsMenuItemNode =
                this._content.FindByIdAndVerify<BoundsLayoutElementNode>("personalized_ads");
            var personalizedAdsButton =
                this._personalizedAdsMenuItemNode.FindByIdAndVerify<AbstractButtonNode>("personalized_ads_btn");
            var personalizedAdsButtonCheck =
                personalizedAdsButton.FindByIdAndVerify<ControlNode>("check");

            var community = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("community")
                .FindByIdAndVerify<AbstractButtonNode>("community_btn");

            this._slots = this._content.FindByIdAndVerify<BoundsLayoutElementNode>("slots");
            var slotsButton = this._slots.FindByIdAndVerify<ButtonNode>("slots_btn");

            // Each ButtonAsCheckbox maps its on and off states to the "on"/"off" states of the
            // "check" node under its button, and plays the button sound through the remaining
            // callbacks.
            this._fullScreenCheckbox = new ButtonAsCheckbox(fullScreenButton,
                () => fullScreenButtonCheck.ToState("on"),
                () => fullScreenButtonCheck.ToState("off"),
                commonSounds.PlayButtonSound,
                commonSounds.PlayButtonSound);

            this.VoiceCheckbox = new ButtonAsCheckbox(voiceButton,
                () => voiceButtonCheck.ToState("on"),
                () => voiceButtonCheck.ToState("off"),
                commonSounds.PlayButtonSound,
                commonSounds.PlayButtonSound);

            // Same as the other checkboxes, except that its last callback is a no-op instead of
            // the button sound.
            this.SoundCheckbox = new ButtonAsCheckbox(soundButton,
                () => soundButtonCheck.ToState("on"),
                () => soundButtonCheck.ToState("off"),
                commonSounds.PlayButtonSound,
                () => { });

            this.MusicCheckbox = new ButtonAsCheckbox(musicButton,
                () => musicButtonCheck.ToState("on"),
                () => musicButtonCheck.ToState("off"),
                commonSounds.PlayButtonSound,
                commonSounds.PlayButtonSound);

            this._personalizedAdsCheckbox = new ButtonAsCheckbox(personalizedAdsButton,
                () => personalizedAdsButtonCheck.ToState("on"),
                () => personalizedAdsButtonCheck.ToState("off"),
                commonSounds.PlayButtonSound,
                commonSounds.PlayButtonSound);

            // Unlike the other rows, this button and its check are looked up from the root node
            // rather than from _content.
            var friendRequestButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("notification_btn");
            var notificationCheck = friendRequestButton.FindByIdAndVerify<IControlComponentHolder>("check");

            this._friendRequestCheckbox = new ButtonAsCheckbox(friendRequestButton,
                () => notificationCheck.ToState("on"),
                () => notificationCheck.ToState("off"),
                commonSounds.PlayButtonSound,
                commonSounds.PlayButtonSound);


            // The avatar view is created at the size of the avatar container's bounds at this
            // point, then attached as its child.
            this._userAvatarView =
                avatarViewFactory.Create(this._avatar.BoundingRect.Size());
            _avatar.AddChild(_userAvatarView);

            this._scaler = new Scaler(80f / 100f, 1f, 960f / 720f, 1.5f);

            // Navigation buttons close the popup, and the MenuPanelResult they pass says which
            // button was pressed.
            _inventory.Clicked += () => DoClose(MenuPanelResult.InventoryClicked);
            returnToMapButton.Clicked += () => DoClose(MenuPanelResult.ReturnToMapClicked);
            dailyTournamentButton.Clicked += () => DoClose(MenuPanelResult.DailyTournamentClicked);
            giftCenterButton.Clicked += () => DoClose(MenuPanelResult.GiftCenterClicked);
            bingoPointsButton.Clicked += () => DoClose(MenuPanelResult.BingoPointsClicked);
            vipChatButton.Clicked += () => DoClose(MenuPanelResult.VipChatClicked);

            // Checkbox changes are only forwarded as events. The personalized ads checkbox is
            // different: its handler may close the popup.
            _fullScreenCheckbox.StateChange += (s) => FullscreenSettingChanged(s);
            VoiceCheckbox.StateChange += (s) => VoiceSettingChanged(s);
            MusicCheckbox.StateChange += (s) => MusicSettingChanged(s);
            SoundCheckbox.StateChange += (s) => SoundSettingChanged(s);
            _friendRequestCheckbox.StateChange += (s) => FriendRequestNotificationSettingChanged(s);
            _personalizedAdsCheckbox.StateChange += OnPersonalizedAdsCheckboxStateChanged;

            // Logout and support only raise events, so the popup stays open. The other buttons
            // here close it with a result.
            connectButton.Clicked += () => DoClose(MenuPanelResult.ConnectButtonClicked);
            _logoutButton.Clicked += () => LogoutClicked();
            supportButton.Clicked += () => SupportClicked();
            aboutButton.Clicked += () => DoClose(MenuPanelResult.AboutClicked);
            community.Clicked += () => DoClose(MenuPanelResult.CommunityClicked);

            // The info panel's touch area feeds the secret click counter. It is unsubscribed in
            // OnDispose.
            _touchCont.TouchEvent += OnTouchEvent;
            slotsButton.Clicked += () => DoClose(MenuPanelResult.SlotsClicked);

            HideLayoutNode(_connect);
            HideLayoutNode(_fullScreen);
            HideLayoutNode(hdModeButton);
            HideLayoutNode(_dailyTournament);
            HideLayoutNode(dailySpinMenuItem);
            HideLayoutNode(_giftCenter);
            HideLayoutNode(_vipChatBox);
            HideLayoutNode(_friendRequestNotification);
            HideLayoutNode(_personalizedAdsMenuItemNode);
            // The content group is taken out of the container so the scroll area can host it. The
            // scroll node is then placed where the content used to be.
            _content.RemoveFromParent();

            // _scroll must be assigned before SetupMenuPanelTooltipComponent runs below, because
            // each tooltip component receives it; creating the tooltips earlier would hand them a
            // null scroll.
            this._scroll = new ScrollAreaNode(game: Game);
            this._scroll.VerticalBar = scrollBar;
            this._scroll.AddContent(_content);
            this._contentContainer.AddChild(_scroll);
            // Sizes the scroll area for the rows that are visible at construction.
            InvalidateScroll();

            SetupFriendNotificationsMenuItemTooltip();
            SetupPersonalizedAdsMenuItemTooltip();

            HandleCloseButton(closeButton);


            // Re-layout whenever the display mode changes, because InvalidateScroll's scale
            // depends on the current display mode. OnDispose removes this subscription so GameView
            // does not keep the view alive.
            Game.GameView.DisplayModeChange += OnDisplayModeChange;
        }

        /// <summary>
        /// Switches the panel's visual state, then rebuilds the scroll area from the bounds as they
        /// are after the switch.
        /// </summary>
        public void SetMenuMode(bool isInGame)
        {
            _panel.ToState(isInGame ? "ingame" : "default");
            InvalidateScroll();
        }

        /// <summary>
        /// Setting State here does not raise StateChange, as assigning ButtonAsCheckbox.State never does.
        /// </summary>
        public void ShowPersonalizedAdsMenuItem(bool ccpaAccepted)
        {
            ShowLayoutNode(_personalizedAdsMenuItemNode);
            _personalizedAdsCheckbox.State = ccpaAccepted;
            InvalidateScroll();
        }

        /// <summary>
        /// Unlike the other hide methods, this one does not call InvalidateScroll. It also closes
        /// any open tooltip for the row.
        /// </summary>
        public void HidePersonalizedAdsMenuItem()
        {
            HideLayoutNode(_personalizedAdsMenuItemNode);
            _personalizedAdsTooltipComponent.Hide();
        }

        /// <summary>
        /// The With* methods return this, so callers can chain them while configuring the menu
        /// before showing it.
        /// </summary>
        public IMenuPanelView WithLevel(long level)
        {
            // The level is written as a plain decimal string, for example 12 becomes "12".
            _xpTxt.SetText(level + "");
            return this;
        }

        public IMenuPanelView WithLevelProgress(float progress)
        {
            _progressXp.Numeric.Value = progress;
            return this;
        }

        public IMenuPanelView WithUserId(string id)
        {
            // The "User ID: " and "Version: " prefixes are fixed here and are not localized.
            _userId.SetText("User ID: " + id);
            return this;
        }

        public IMenuPanelView WithVersion(string version)
        {
            _version.SetText("Version: " + version);
            return this;
        }

        /// <summary>
        /// Revealing the fullscreen row is separate from setting its state, which
        /// WithFullscreenEnabled does.
        /// </summary>
        public IMenuPanelView WithFullscreen()
        {
            ShowLayoutNode(_fullScreen);
            InvalidateScroll();
            return this;
        }

        public IMenuPanelView WithFullscreenEnabled(bool enabled)
        {
            _fullScreenCheckbox.State = enabled;
            return this;
        }

        /// <summary>
        /// Assigns the same value twice in a row.
        /// </summary>
        public IMenuPanelView WithVoiceEnabled(bool enabled)
        {
            VoiceCheckbox.State = enabled;

            VoiceCheckbox.State = enabled;
            return this;
        }

        public IMenuPanelView WithMusicEnabled(bool enabled)
        {
            MusicCheckbox.State = enabled;
            return this;
        }

        public IMenuPanelView WithSoundEnabled(bool enabled)
        {
            SoundCheckbox.State = enabled;
            return this;
        }

        /// <summary>
        /// Reveals the friend request row and refreshes the scroll area before setting the checkbox
        /// state.
        /// </summary>
        public IMenuPanelView WithFriendRequestNotificationEnabled(bool enabled)
        {
            ShowLayoutNode(_friendRequestNotification);
            InvalidateScroll();
            _friendRequestCheckbox.State = enabled;
            return this;
        }

        /// <summary>
        /// Logout is visible by default, so this is the only call that touches it.
        /// </summary>
        public IMenuPanelView WithoutLogout()
        {
            HideLayoutNode(_logout);
            InvalidateScroll();
            return this;
        }

        public IMenuPanelView WithGiftCenter()
        {
            ShowLayoutNode(_giftCenter);
            InvalidateScroll();
            return this;
        }

        public void ShowVipChatBox()
        {
            ShowLayoutNode(_vipChatBox);
            InvalidateScroll();
        }

        public void HideVipChatBox()
        {
            HideLayoutNode(_vipChatBox);
            InvalidateScroll();
        }

        /// <summary>
        /// Collapses a row inside the linear layout. Its preferred size becomes empty, the minimum
        /// follows that empty preferred size, and the preferred size stops tracking the real
        /// bounds, so the row takes no space. Visible is cleared too, which GetScrollContentHeight
        /// and the Visible guards below rely on.
        /// </summary>
        private void HideLayoutNode(BoundsLayoutElementNode node)
        {
            node.LayoutElement.PrefferedSize = Size.Empty;
            node.LayoutElement.MinimumFromPreffered = true;
            node.LayoutElement.PrefferedFromReal = false;
            node.Visible = false;
        }

        /// <summary>
        /// Undoes the collapse by letting the preferred size follow the real bounds again.
        /// MinimumFromPreffered is left as HideLayoutNode set it.
        /// </summary>
        private void ShowLayoutNode(BoundsLayoutElementNode node)
        {
            node.LayoutElement.PrefferedFromReal = true;
            node.Visible = true;
        }

        public IMenuPanelView WithUserAvatar(UserAvatarViewModel model)
        {
            _userAvatarView.ViewModel = model;
            return this;
        }

        public IMenuPanelView WithRoomName(string roomName)
        {
            _room.SetText(roomName);
            return this;
        }

        /// <summary>
        /// The badge shows the total Amount of reward items that can be collected and are not yet
        /// collected. For example, amounts 60 and 50 give 110, which is shown as "99+", while 30
        /// and 5 give "35". A total of 0 or less hides the badge. The row itself is always
        /// revealed.
        /// </summary>
        public IMenuPanelView WithBingoPoints(BingoPointsInfo bingoPoints)
        {
            var collectableRewardsAmount = bingoPoints.RewardItems
                .Where(x => x.IsAvailableToCollect && !x.IsCollected)
                .Sum(x => x.Amount);

            if (collectableRewardsAmount > 0)
            {
                _bingoPointsButtonAmount.ToState("show_amount");
                _bingoPointsButtonAmountTxt.SetText(collectableRewardsAmount >
                    MaxVisibleValue
                        ? string.Format("{0}+", MaxVisibleValue)
                        : collectableRewardsAmount.ToString());
            }
            else
            {
                _bingoPointsButtonAmount.ToState("hide");
            }

            ShowLayoutNode(_bingoPoints);
            InvalidateScroll();

            return this;
        }

        public void HideBingoPoints()
        {
            HideLayoutNode(_bingoPoints);
            InvalidateScroll();
        }

        /// <summary>
        /// The Visible guards in these Show/Hide pairs skip the relayout and scroll refresh when
        /// the row is already in the requested state.
        /// </summary>
        public void HideTournament()
        {
            if (_dailyTournament.Visible)
            {
                HideLayoutNode(_dailyTournament);
                InvalidateScroll();
            }
        }

        public void ShowTournament()
        {
            if (!_dailyTournament.Visible)
            {
                ShowLayoutNode(_dailyTournament);
                InvalidateScroll();
            }
        }

        /// <summary>
        /// Return-to-map and inventory are switched through control states, not through the layout,
        /// so no scroll refresh is needed.
        /// </summary>
        public void HideReturnToMapButton()
        {
            _returnToMapControl.ToState("hidden");
        }

        public void ShowReturnToMapButton()
        {
            _returnToMapControl.ToState("visible");
        }

        public void HideInventoryButton()
        {
            _inventoryButtonControl.ToState("hidden");
            // Disabling the button as well keeps the hidden inventory area from raising Clicked,
            // which would close the popup with InventoryClicked.
            _inventory.Disabled = true;
        }

        public void ShowInventoryButton()
        {
            _inventoryButtonControl.ToState("visible");
            _inventory.Disabled = false;
        }

        public void ShowConnectButton()
        {
            if (!_connect.Visible)
            {
                ShowLayoutNode(_connect);
                InvalidateScroll();
            }
        }

        public void HideConnectButton()
        {
            if (_connect.Visible)
            {
                HideLayoutNode(_connect);
                InvalidateScroll();
            }
        }

        /// <summary>
        /// No method here switches the connect gift back out of "with_gift".
        /// </summary>
        public void ShowConnectGiftIcon()
        {
            _connectGiftStates.ToState("with_gift");
        }

        /// <summary>
        /// A count of 0 hides the badge; counts above MaxVisibleValue show "99+", for example 120
        /// becomes "99+" and 7 becomes "7".
        /// </summary>
        public void WithGiftCount(int count)
        {
            if (count == 0)
            {
                _giftCenterButtonAmount.ToState("hide");
                return;
            }

            _giftCenterButtonAmount.ToState("show_amount");
            _giftCenterButtonAmountTxt.SetText(count > MaxVisibleValue
                ? string.Format("{0}+", MaxVisibleValue)
                : count.ToString());
        }

        /// <summary>
        /// Zero hides the badge. Any other count is printed exactly, with no MaxVisibleValue cap,
        /// for example 150 becomes "150".
        /// </summary>
        public void WithTournamentRounds(int count)
        {
            if (count == 0)
            {
                _dailyTournamentButtonAmount.ToState("hide");
                return;
            }

            _dailyTournamentButtonAmount.ToState("show_amount");
            _dailyTournamentButtonAmountTxt.SetText(count.ToString());
        }

        public void ShowSlots()
        {
            ShowLayoutNode(_slots);
            InvalidateScroll();
            // Besides the layout collapse, the slots row's Hidden flag is set as well, separately
            // from Visible.
            _slots.Hidden = false;
        }

        public void HideSlots()
        {
            HideLayoutNode(_slots);
            InvalidateScroll();
            _slots.Hidden = true;
        }

        /// <summary>
        /// PanelShowed is raised before the base class finishes its own OnShowed handling.
        /// </summary>
        protected override void OnShowed()
        {
            PanelShowed();
            base.OnShowed();
        }

        /// <summary>
        /// The returned tooltip component is not stored. It is kept through AddOwnership and the
        /// info button's click handler.
        /// </summary>
        private void SetupFriendNotificationsMenuItemTooltip()
        {
            var tooltipStates = _rootNode.FindByIdAndVerify<ControlNode>("notification_info_tooltip");
            var infoButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("notification_info_btn");
            var tooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("notification_tooltip_ph");

            SetupMenuPanelTooltipComponent(tooltipStates, infoButton, tooltipPlaceholder);
        }

        /// <summary>
        /// The handler is detached around the assignment, so any state change raised by this
        /// assignment cannot close the popup or raise PersonalizedAdsToggleOffClicked. It is
        /// reattached right after, so later user clicks behave as before.
        /// </summary>
        public void SetPersonalizedAdsCheckboxState(bool ccpaAccepted)
        {
            _personalizedAdsCheckbox.StateChange -= OnPersonalizedAdsCheckboxStateChanged;
            _personalizedAdsCheckbox.State = ccpaAccepted;
            _personalizedAdsCheckbox.StateChange += OnPersonalizedAdsCheckboxStateChanged;
        }

        private void SetupPersonalizedAdsMenuItemTooltip()
        {
            var tooltipStates = _rootNode.FindByIdAndVerify<ControlNode>("personalized_ads_tooltip");
            var infoButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("personalized_ads_info_btn");
            var tooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("personalized_ads_tooltip_ph");

            _personalizedAdsTooltipComponent =
                SetupMenuPanelTooltipComponent(tooltipStates, infoButton, tooltipPlaceholder);
        }

        /// <summary>
        /// Creates one tooltip component bound to the input manager, its state node and the scroll
        /// area, and registers it with AddOwnership. Each click on the info button shows the
        /// tooltip at the placeholder's position.
        /// </summary>
        private MenuPanelTooltipComponent SetupMenuPanelTooltipComponent(ControlNode tooltipStates,
            AbstractButtonNode infoButton,
            ContainerNode tooltipPlaceholder)
        {
            var tooltipComponent = new MenuPanelTooltipComponent(_inputManager, tooltipStates, _scroll);
            AddOwnership(tooltipComponent);

            infoButton.Clicked += () => { tooltipComponent.ShowInPosition(tooltipPlaceholder); };

            return tooltipComponent;
        }

        /// <summary>
        /// Write-only: only the X component is used, and it drives the root progress bar's numeric
        /// value; Y is ignored.
        /// </summary>
        public Vector2D Position
        {
            set { _progress.Numeric.Value = value.X; }
        }

        /// <summary>
        /// Undoes the subscriptions made in the constructor, then detaches and disposes the avatar
        /// view created there.
        /// </summary>
        protected override void OnDispose()
        {
            Game.GameView.DisplayModeChange -= OnDisplayModeChange;
            _touchCont.TouchEvent -= OnTouchEvent;

            _avatar.RemoveChild(_userAvatarView);
            _userAvatarView.Dispose();
        }

        private void OnDisplayModeChange(DisplayMode displayMode)
        {
            InvalidateScroll();
        }

        /// <summary>
        /// A secret gesture: only touch-up events count. On the fifth, SecretClicked fires and the
        /// counter returns to 0, so ten taps fire it twice. Nothing else resets the counter, so
        /// taps add up across showings of the same view.
        /// </summary>
        private void OnTouchEvent(WidgetNode widgetNode, AbstractTouchEvent abstractTouchEvent)
        {
            if (abstractTouchEvent is UpEvent)
            {
                if (++_secretAreaClicksAmount == 5)
                {
                    SecretClicked();
                    _secretAreaClicksAmount = 0;
                }
            }
        }

        /// <summary>
        /// Turning the toggle on closes the popup with PersonalizedAdsToggleOnClicked. Turning it
        /// off raises PersonalizedAdsToggleOffClicked and leaves the popup open.
        /// </summary>
        private void OnPersonalizedAdsCheckboxStateChanged(bool ccpaAcceptanceValue)
        {
            if (ccpaAcceptanceValue)
            {
                DoClose(MenuPanelResult.PersonalizedAdsToggleOnClicked);
            }
            else
            {
                PersonalizedAdsToggleOffClicked();
            }
        }

        /// <summary>
        /// Rebuilds the scroll area from the current layout. It is called after every change to
        /// which rows are visible, after a menu mode switch, and after a display mode change.
        /// </summary>
        private void InvalidateScroll()
        {
            // Only the vertical scale is used. Heights are divided by it to get the scroll area's
            // size.
            var scale = _scaler.CalculateScale(Game.GameView.CurrentDisplayMode).Y;
            // Extra height from the content's vertical offset. For example, with Y = 40 and a
            // scale of 0.8, this is 40 / 0.8 - 40 = 10.
            var realContentY = this._content.BoundingRect.Y / scale - this._content.BoundingRect.Y;
            // Continuing the example, a container 400 high gives 400 / 0.8 + 10 = 510, which is
            // truncated to an int for the scroll rectangle below.
            var scrollAreaHeight = (this._contentContainer.BoundingRect.Height / scale) + realContentY;

            this._scroll.BoundingRect = new Rectangle
            {
                X = this._content.BoundingRect.X,
                Y = this._content.BoundingRect.Y,
                Width = this._content.BoundingRect.Width,
                Height = (int) scrollAreaHeight
            };

            // Viewport and touchable area both match the new rectangle, so touches outside it do
            // not scroll.
            this._scroll.ViewportSize = this._scroll.BoundingRect.Size();
            this._scroll.TouchableArea = this._scroll.BoundingRect;
            this._scroll.ContentSize = Size.Empty;
            // The content width follows _content, and the height comes from the visible rows only.
            this._scroll.ContentSize = new Size(this._content.BoundingRect.Width, GetScrollContentHeight());
            // Sets the vertical bar's virtual page to the new scroll height, keeping its current
            // minimum default page size.
            this._scroll.VerticalBar.NumericBar.SetVirtualContentParameters(
                this._scroll.VerticalBar.NumericBar.MinDefaultVirtualPageSize,
                this._scroll.BoundingRect.Height);
        }

        /// <summary>
        /// Sums the heights of the visible BoundsLayoutElementNode children. Collapsed rows are
        /// skipped because HideLayoutNode clears Visible, so rows of 60, 60 and a hidden 60 give
        /// 120.
        /// </summary>
        private int GetScrollContentHeight()
        {
            return this._content.Children.OfType<BoundsLayoutElementNode>()
                .Where(n => n.Visible)
                .Sum(n => n.LayoutElement.Node.BoundingRect.Height);
        }
    }
}
