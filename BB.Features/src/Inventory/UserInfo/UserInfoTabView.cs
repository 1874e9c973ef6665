/*
 * Shows a user's profile tab. The constructor looks up every child node by id in the scene tree
 * and wires button clicks to outgoing events. Callers then configure the view through chained
 * With* methods that set texts, switch named node states and place stat icons. Privacy radios, the
 * country flag, the friends pane and a scrolling list of achievement badges are each driven by
 * state changes. A radio click only raises PrivacyChanged, and the selected radio changes only
 * when SetPrivacy is called back. The friends pane's open/closed flag is shared by the friends
 * button toggle and the unfriend tooltip, and disposal unhooks that tooltip.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.AchievementBadges.Profile;
using BB.Features.AchievementBadges.Views;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.User.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory.UserInfo
{
    /// <summary>
    /// Implements IUserInfoTabView on top of UiControl. Construction expects every id looked up
    /// below to be present under rootNode, because no lookup has a fallback.
    /// </summary>
    public class UserInfoTabView : UiControl, IUserInfoTabView
    {
        private readonly IFlagViewFactory _flagViewFactory;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly AbstractButtonNode _flagsButton;
        /// <summary>
        /// Holds only the three Privacy values added in the constructor. ActivatePrivacy indexes it
        /// directly, so any other Privacy value would throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Privacy, ControlNode> _privacyToRadioComponent;
        /// <summary>
        /// Holds the same three radio nodes as an array, so ActivatePrivacy can reset all of them
        /// to "inactive" before marking one "active".
        /// </summary>
        private readonly ControlNode[] _radioComponents;
        private readonly ControlNode _connectButtons;
        private readonly IControlComponentHolder _connectGiftStates;
        private readonly ControlNode _fbMini;
        private readonly ControlNode _radioContainerNode;
        private readonly ControlNode _userInfo;
        private readonly LayoutGroupNode _iconLayout;
        private readonly IControlComponentHolder _eliteBanner;
        private readonly ContainerNode _flagPlaceholder;
        private readonly AbstractTextRendererNode _textName;
        private readonly AbstractTextRendererNode _textLevel;
        private readonly AbstractTextRendererNode _textProgress;
        private readonly ProgressBarNode _assets;
        private readonly AbstractTextRendererNode _numBingos;
        private readonly BoundsLayoutElementNode _bingoIcon;
        private readonly AbstractTextRendererNode _numCredits;
        private readonly IControlComponentHolder _dailyCreditsImage;
        private readonly BoundsLayoutElementNode _dailyCreditsIcon;
        private readonly AbstractTextRendererNode _numCoins;
        private readonly IControlComponentHolder _dailyCoinsImage;
        private readonly BoundsLayoutElementNode _dailyCoinsIcon;
        private readonly AbstractTextRendererNode _numMember;
        private readonly BoundsLayoutElementNode _memberSizeIcon;
        private readonly AbstractTextRendererNode _numAchievements;
        private readonly BoundsLayoutElementNode _achievementIcon;
        private readonly AbstractTextRendererNode _numRooms;
        private readonly BoundsLayoutElementNode _compRoomIcon;
        private readonly AbstractTextRendererNode _numCards;
        private readonly BoundsLayoutElementNode _cardsPlayedIcon;
        private readonly AbstractTextRendererNode _numStars;
        private readonly BoundsLayoutElementNode _starsIcon;
        private readonly AbstractTextRendererNode _textId;
        private readonly AbstractTextRendererNode _textVersion;
        private readonly ControlNode _badgesNode;
        private readonly ContainerNode _achievementScrollBarPlaceholder;
        private readonly ContainerNode _achievementBadgePlaceholder;
        private readonly IControlComponentHolder _friendsButtonStates;
        private readonly IControlComponentHolder _friendsPaneStates;
        private readonly IControlComponentHolder _unfriendButtonStates;
        private readonly AbstractTextRendererNode _userName;
        private readonly IConfirmationTooltipComponent _confirmationTooltipComponent;
        private readonly ControlNode _userIdControl;
        /// <summary>
        /// The flag node currently shown is null until the first SetFlag call. It is kept so the
        /// next SetFlag can remove it from the placeholder before adding the replacement.
        /// </summary>
        private ContainerNode _flagView;
        /// <summary>
        /// True after the friends button last sent the pane to "in". It is flipped by
        /// OnToggleFriendsPane and forced to false when the unfriend tooltip hides its button, so
        /// the next toggle then plays "in" again.
        /// </summary>
        private bool _isFriendsPaneOpened;

        public UserInfoTabView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            InputManager inputManager, IFlagViewFactory flagViewFactory,
            IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            _flagViewFactory = flagViewFactory;
            _remoteResourceLoader = remoteResourceLoader;
            _radioContainerNode = rootNode.FindByIdAndVerify<ControlNode>("radio_cont");

            var publicComponent = _radioContainerNode.FindByIdAndVerify<ControlNode>("radio_public");
            var friendsComponent = _radioContainerNode.FindByIdAndVerify<ControlNode>("radio_friends");
            var me = _radioContainerNode.FindByIdAndVerify<ControlNode>("radio_just_me");
            // The array order here is the order ActivatePrivacy walks when resetting states; the
            // dictionary below is what picks the active one.
            _radioComponents = new[] {publicComponent, friendsComponent, me};

            _privacyToRadioComponent = new Dictionary<Privacy, ControlNode>
            {
                {Privacy.Public, publicComponent},
                {Privacy.Friends, friendsComponent},
                {Privacy.JustMe, me}
            };

            // These handlers only report the clicked value through PrivacyChanged. They do not
            // change radio states themselves, so the owner must answer with SetPrivacy for the
            // selection to show.
            publicComponent.FindByIdAndVerify<AbstractButtonNode>("button_radio").Clicked += PublicOnClicked;
            friendsComponent.FindByIdAndVerify<AbstractButtonNode>("button_radio").Clicked += FriendsOnClicked;
            me.FindByIdAndVerify<AbstractButtonNode>("button_radio").Clicked += JustMeOnClicked;

            _userInfo = rootNode.FindByIdAndVerify<ControlNode>("user_info");
            _connectButtons = rootNode.FindByIdAndVerify<ControlNode>("connect_buttons");
            _connectGiftStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("connect_gift");
            _fbMini = _connectButtons.FindByIdAndVerify<ControlNode>("facebook_mini");

            _flagsButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("flags_button");
            // The lambda reads the event field at click time, so handlers subscribed after
            // construction are still reached. Each event starts as an empty delegate, so a click
            // with no subscribers does nothing instead of failing.
            _flagsButton.Clicked += () => SelectFlagClicked();

            // The full and mini elite buttons raise the same JoinEliteClicked event, so callers
            // can't tell which one was pressed.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("join_elite_button")
                .Clicked += () => JoinEliteClicked();

            rootNode.FindByIdAndVerify<AbstractButtonNode>("join_elite_mini_button")
                .Clicked += () => JoinEliteClicked();

            _fbMini.FindByIdAndVerify<AbstractButtonNode>("facebook_mini_button")
                .Clicked += () => JoinFacebookClicked();

            rootNode.FindByIdAndVerify<AbstractButtonNode>("oneconnect_button")
                .Clicked += () => OneConnectClicked();

            // Both connect buttons live inside _connectButtons and raise the same ConnectClicked
            // event. Which one is visible depends on the state chosen by the With* connect
            // methods.
            _connectButtons.FindByIdAndVerify<AbstractButtonNode>("connect_btn")
                .Clicked += () => ConnectClicked();

            _connectButtons.FindByIdAndVerify<AbstractButtonNode>("connect_btn_mini")
                .Clicked += () => ConnectClicked();

            //Condition icon
            _iconLayout = rootNode.FindByIdAndVerify<LayoutGroupNode>("icon_layout");

            _eliteBanner = rootNode.FindByIdAndVerify<IControlComponentHolder>("elite_banner");

            _flagPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("flag_placeholder");

            //Level progression
            _textName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_name");
            _textLevel = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_level");
            _textProgress = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_progress");
            _assets = rootNode.FindByIdAndVerify<ProgressBarNode>("assets");

            //Bingos
            _numBingos = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_bingos");
            _bingoIcon = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("bingo_icon");

            //Daily credits
            _numCredits = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_credits");
            _dailyCreditsImage = rootNode.FindByIdAndVerify<IControlComponentHolder>("daily_credits_img");
            _dailyCreditsIcon = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("daily_credits_icon");

            //Daily coins
            _numCoins = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_coins");
            _dailyCoinsImage = rootNode.FindByIdAndVerify<IControlComponentHolder>("daily_coins_img");
            _dailyCoinsIcon = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("daily_coins_icon");

            //Membership
            _numMember = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_member");
            _memberSizeIcon = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("member_size_icon");

            //Achievements
            _numAchievements = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_achievements");
            _achievementIcon = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("achivment_icon");

            //Completed rooms
            _numRooms = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_rooms");
            _compRoomIcon = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("comp_room_icon");

            //Cards played
            _numCards = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_cards");
            _cardsPlayedIcon = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("cards_played_icon");

            //Stars
            _numStars = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_stars");
            _starsIcon = rootNode.FindByIdAndVerify<BoundsLayoutElementNode>("stars_icon");

            //Footer
            _textVersion = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_version");
            _textId = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_id");

            //Achievements badges
            _badgesNode = rootNode.FindByIdAndVerify<ControlNode>("badges");
            _achievementScrollBarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("achievement_scroll_bar_placeholder");
            _achievementBadgePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("achievement_badge_placeholder");

            //Mini profile
            _friendsButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("friends_buttons");

            // The node found under this id drives the friends pane's "in"/"out" states. It is used
            // by OnToggleFriendsPane and HideFriendsPaneAsync.
            _friendsPaneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("unfriend_btn_anim");
            _userName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_name");
            _unfriendButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("unfriend_btn_state");

            rootNode.FindByIdAndVerify<AbstractButtonNode>("add_btn").Clicked += () =>
                SocialButtonClicked(UserInfoTabSocialButtonType.AddFriend);

            rootNode.FindByIdAndVerify<AbstractButtonNode>("accept_btn").Clicked += () =>
                SocialButtonClicked(UserInfoTabSocialButtonType.AcceptFriend);

            var unfriendButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("unfriend_btn");

            // The unfriend button gets no click handler here. The confirmation tooltip takes over
            // its click flow, and only a confirmed click reaches SocialButtonClicked with
            // Unfriend.
            _confirmationTooltipComponent = new ConfirmationTooltipComponent(inputManager,
                _rootNode.FindByIdAndVerify<ControlNode>("tooltip_confirm"), unfriendButton);

            _confirmationTooltipComponent.ClickConfirmed += OnUnfriendConfirmed;
            // When the tooltip hides the unfriend button, the pane flag is cleared so the toggle
            // state matches the pane.
            _confirmationTooltipComponent.ButtonHidden += OnUnfriendButtonHidden;

            rootNode.FindByIdAndVerify<AbstractButtonNode>("friends_btn").Clicked += OnToggleFriendsPane;

            _userIdControl = rootNode.FindByIdAndVerify<ControlNode>("user_id");
            // Exposed so callers can attach their own copy control inside this placeholder;
            // ShowCopyIdButton switches the user id area to the state that shows it.
            CopyIdPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("copy_id_ph");
        }

        public ContainerNode CopyIdPlaceholder { get; }

        public void ShowCopyIdButton()
        {
            _userIdControl.ToState("copy");
        }

        public event Action SelectFlagClicked = () => { };

        public event Action JoinEliteClicked = () => { };

        public event Action JoinFacebookClicked = () => { };

        public event Action OneConnectClicked = () => { };

        public event Action ConnectClicked = () => { };

        /// <summary>
        /// In View mode, supportsLogin shows the mini Facebook button, otherwise the connect area
        /// goes "empty". Without friends support, the radios switch to "guest". Any other mode
        /// empties the connect area, disables the flag button and hides the radios. For example,
        /// View with supportsLogin=false and supportsFriends=true leaves only connect set to
        /// "empty", with the radios untouched. Later connect With* calls overwrite the state set
        /// here.
        /// </summary>
        public IUserInfoTabView WithMode(InventoryMode mode, bool supportsLogin, bool supportsFriends)
        {
            if (mode == InventoryMode.View)
            {
                if (supportsLogin)
                {
                    _fbMini.ToState("appear");
                }
                else
                {
                    _connectButtons.ToState("empty");
                }

                if (!supportsFriends)
                {
                    _radioContainerNode.ToState("guest");
                }
            }
            else
            {
                _connectButtons.ToState("empty");
                _flagsButton.Disabled = true;
                _radioContainerNode.ToState("hide");
            }

            return this;
        }

        public IUserInfoTabView WithName(string name)
        {
            _textName.SetText(name);
            return this;
        }

        public IUserInfoTabView WithLevel(long level)
        {
            _textLevel.SetText(level.ToString());
            return this;
        }

        public IUserInfoTabView WithExperience(long completed, long needed)
        {
            // The label shows completed and needed, each formatted with ToCommaSeparatedString.
            // The bar takes needed as its maximum and completed as its value.
            _textProgress.SetText($"{completed.ToCommaSeparatedString()}/{needed.ToCommaSeparatedString()}");
            _assets.Numeric.Max = needed;
            _assets.Numeric.Value = completed;
            return this;
        }

        public IUserInfoTabView WithTotalBingos(int bingos)
        {
            _numBingos.SetText(bingos.ToCommaSeparatedString());
            // Detaching and re-adding moves the icon to the end of _iconLayout, so stat icons
            // appear in the order their With* methods are called. Calling the same method twice
            // moves that icon again rather than adding a second copy; every stat method below
            // follows this pattern.
            _bingoIcon.RemoveFromParent();
            _iconLayout.AddLayoutElementAsChild(_bingoIcon);
            return this;
        }

        public IUserInfoTabView WithDailyCredits(long credits)
        {
            _numCredits.SetText(credits.ToCommaSeparatedString());
            // Switching the image to "new_icon" happens on every call, whatever the credit amount,
            // including zero.
            _dailyCreditsImage.ToState("new_icon");
            _dailyCreditsIcon.RemoveFromParent();
            _iconLayout.AddLayoutElementAsChild(_dailyCreditsIcon);
            return this;
        }

        public IUserInfoTabView WithDailyCoins(long coins)
        {
            _numCoins.SetText(coins.ToCommaSeparatedString());
            // Follows the same pattern as daily credits: update the text, switch the image to
            // "new_icon", then move the icon to the end of the layout.
            _dailyCoinsImage.ToState("new_icon");
            _dailyCoinsIcon.RemoveFromParent();
            _iconLayout.AddLayoutElementAsChild(_dailyCoinsIcon);
            return this;
        }

        public IUserInfoTabView WithMemberSince(DateTime date)
        {
            // The date passes through ToLocalTime before formatting. A Utc or Unspecified date
            // near midnight can therefore show as the neighbouring local day.
            _numMember.SetText(date.ToLocalTime().ToShortMonthDayYear());
            _memberSizeIcon.RemoveFromParent();
            _iconLayout.AddLayoutElementAsChild(_memberSizeIcon);
            return this;
        }

        public IUserInfoTabView WithAchievements(int achievements)
        {
            _numAchievements.SetText(achievements.ToCommaSeparatedString());
            _achievementIcon.RemoveFromParent();
            _iconLayout.AddLayoutElementAsChild(_achievementIcon);
            return this;
        }

        public IUserInfoTabView WithCompletedRooms(int rooms)
        {
            _numRooms.SetText(rooms.ToCommaSeparatedString());
            _compRoomIcon.RemoveFromParent();
            _iconLayout.AddLayoutElementAsChild(_compRoomIcon);
            return this;
        }

        public IUserInfoTabView WithCardsPlayed(int cards)
        {
            _numCards.SetText(cards.ToCommaSeparatedString());
            _cardsPlayedIcon.RemoveFromParent();
            _iconLayout.AddLayoutElementAsChild(_cardsPlayedIcon);
            return this;
        }

        public IUserInfoTabView WithStars(long stars)
        {
            _numStars.SetText(stars.ToCommaSeparatedString());
            _starsIcon.RemoveFromParent();
            _iconLayout.AddLayoutElementAsChild(_starsIcon);
            return this;
        }

        public IUserInfoTabView WithUserId(string id)
        {
            // Only the label gets the fixed prefix. The id string is used as given, so an empty id
            // shows just the prefix.
            _textId.SetText("User ID: " + id);
            return this;
        }

        public IUserInfoTabView WithVersion(string version)
        {
            _textVersion.SetText(version);
            return this;
        }

        /// <summary>
        /// This and the next three methods each set _connectButtons to a single state. The last
        /// call wins, including over the state WithMode chose.
        /// </summary>
        public IUserInfoTabView WithNoConnectButton()
        {
            _connectButtons.ToState("empty");
            return this;
        }

        public IUserInfoTabView WithJoinElite()
        {
            _connectButtons.ToState("elite");
            return this;
        }

        public IUserInfoTabView WithConnectSubmenu()
        {
            _connectButtons.ToState("connect");
            return this;
        }

        public IUserInfoTabView WithJoinEliteAndConnectSubmenu()
        {
            _connectButtons.ToState("connect_elite");
            return this;
        }

        public IUserInfoTabView WithEliteStatus()
        {
            // Only makes the elite banner appear. No method in this view hides it again.
            _eliteBanner.ToState("appear");
            return this;
        }

        public IUserInfoTabView WithAchievementBadges(IReadOnlyList<AchievementBadgeProfileViewModel> badges)
        {
            // An empty list switches the badges node to "default" and builds no scroll area. Any
            // badge at all shows the badge state and builds the list.
            if (badges.Count > 0)
            {
                _badgesNode.ToState("show_badge");
                AddAchievementBadges(badges);
            }
            else
            {
                _badgesNode.ToState("default");
            }

            return this;
        }

        public event Action<Privacy> PrivacyChanged = a => { };

        /// <summary>
        /// This is the only path that changes the radio visuals, usually called in answer to
        /// PrivacyChanged.
        /// </summary>
        public void SetPrivacy(Privacy privacy) => ActivatePrivacy(privacy);

        public void SetFlag(string flagId)
        {
            // Removing the previous flag first keeps exactly one flag node in the placeholder
            // across repeated calls.
            if (_flagView != null)
            {
                _flagPlaceholder.RemoveChild(_flagView);
            }

            // The factory builds a new node on each call, even when flagId equals the current
            // flag.
            _flagView = _flagViewFactory.Create(flagId);
            _flagPlaceholder.AddChild(_flagView);
        }

        public event Action<AchievementBadgeProfileViewModel> BadgeClicked = a => { };

        public event Action<UserInfoTabSocialButtonType> SocialButtonClicked = a => { };

        public void SetNoneFriendLayout()
        {
            _friendsButtonStates.ToState("add");
        }

        public void SetPendingInvitationLayout(string userName, int limit)
        {
            // The user name is shortened to the given limit by SetShortenedText before the buttons
            // switch to the accept layout.
            _userName.SetShortenedText(userName, limit);
            _friendsButtonStates.ToState("accept");
        }

        public void SetInvitationSentLayout()
        {
            _friendsButtonStates.ToState("sent");
        }

        public void SetFriendLayout(bool canUnfriend)
        {
            // The unfriend button state is set before the friends layout appears, so it is already
            // "active" or "disabled" when shown.
            _unfriendButtonStates.ToState(canUnfriend ? "active" : "disabled");
            _friendsButtonStates.ToState("friends");
        }

        /// <summary>
        /// Returns the task of the "out" transition, so callers can await the pane closing and
        /// cancel it through the token.
        /// </summary>
        public Task HideFriendsPaneAsync(CancellationToken token) => _friendsPaneStates.ToStateAsync("out", token);

        public void LockInfo()
        {
            _userInfo.ToState("locked");
        }

        public void ShowConnectGiftIcon()
        {
            _connectGiftStates.ToState("with_gift");
        }

        protected override void OnDispose()
        {
            // ClickConfirmed is unsubscribed before the tooltip is disposed, and both happen
            // before base disposal.
            _confirmationTooltipComponent.ClickConfirmed -= OnUnfriendConfirmed;
            _confirmationTooltipComponent.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Builds a vertical scroll list sized from the two placeholders. Each badge takes the
        /// placeholder badge's height, and the content height is count times that height. With 4
        /// badges of height 80, the content is 320 tall and badge 2 sits at y 160. The scroll
        /// area's width comes from the scroll bar placeholder.
        /// </summary>
        private void AddAchievementBadges(IReadOnlyList<AchievementBadgeProfileViewModel> badges)
        {
            var badgeHeight = _achievementBadgePlaceholder.BoundingRect.Height;
            var bounds = new Size(_achievementScrollBarPlaceholder.BoundingRect.Width,
                badges.Count * badgeHeight);
            var scrollAreaNode = new ScrollAreaNode(Game, bounds);
            var scrollArea = new ContainerNode(Game, badges.Count)
            {
                BoundingRect = new Rectangle(bounds)
            };
            // The container is added as the scroll area's content and the scroll area goes into
            // the placeholder before any badges are created; the badges are then added into the
            // container.
            scrollAreaNode.AddContent(scrollArea);
            _achievementScrollBarPlaceholder.AddChild(scrollAreaNode);

            for (var i = 0; i < badges.Count; i++)
            {
                var badge = badges[i];
                // Each view is sized to the placeholder badge and built from the model's path,
                // completion, amount display and clickability flags.
                var badgeView = new ProfileBadgeView(Game, _remoteResourceLoader,
                    _achievementBadgePlaceholder.BoundingRect.Size(), badge.Path,
                    badge.IsCompleted, badge.ShowAmount, badge.Amount, badge.IsClickable);
                // The closure captures the loop-body local badge, which is fresh on each
                // iteration, so each view reports its own model.
                badgeView.Clicked += () => BadgeClicked(badge);
                // The vertical offset i * badgeHeight stacks the badges top to bottom with no
                // gaps, inside content exactly as tall as all of them.
                badgeView.Content.TransformModel.Position = new Vector2D(0, i * badgeHeight);
                scrollArea.AddChild(badgeView);
            }
        }

        private void PublicOnClicked()
        {
            ChangePrivacyState(Privacy.Public);
        }

        private void FriendsOnClicked()
        {
            ChangePrivacyState(Privacy.Friends);
        }

        private void JustMeOnClicked()
        {
            ChangePrivacyState(Privacy.JustMe);
        }

        private void ChangePrivacyState(Privacy privacy)
        {
            // Only forwards the value outward; the radios stay unchanged until SetPrivacy is
            // called.
            PrivacyChanged(privacy);
        }

        private void ActivatePrivacy(Privacy privacy)
        {
            // Every radio goes to "inactive" first, so exactly one ends "active" even if a
            // different one was active before.
            foreach (var component in _radioComponents)
            {
                component.ToState("inactive");
            }

            _privacyToRadioComponent[privacy].ToState("active");
        }

        private void OnToggleFriendsPane()
        {
            // The state is picked from the current flag before the flag flips. The first click
            // plays "in" and sets the flag true; the second plays "out" and sets it false.
            _friendsPaneStates.ToState(_isFriendsPaneOpened ? "out" : "in");
            _isFriendsPaneOpened = !_isFriendsPaneOpened;
        }

        private void OnUnfriendConfirmed()
        {
            // Reached only after the tooltip's confirmation, never on the first tap of the
            // unfriend button.
            SocialButtonClicked(UserInfoTabSocialButtonType.Unfriend);
        }

        private void OnUnfriendButtonHidden()
        {
            // The tooltip hid the unfriend button, so the pane is treated as closed and the next
            // toggle opens it.
            _isFriendsPaneOpened = false;
        }
    }
}
