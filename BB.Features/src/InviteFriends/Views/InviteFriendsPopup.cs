/*
 * Drives the invite-friends popup, a framed scene with an invite tab, a rally tab and a
 * search-by-id tab, and turns clicks and text edits on its nodes into events for an outside
 * listener. InitializeComponents resolves each scene node by id under its parent node. The
 * constructor then builds the friends list, avatar and loading views, wires node events to the
 * public events and puts buttons into their starting states. Callers switch layouts and fill in
 * data through the public methods, which mostly send named events to node state machines through
 * the small private helpers near the end. Two pieces of local state link calls: the friend-panel
 * open flag, which the friend button flips and the tooltip component clears, and the handle from
 * ShowLoading, whose disposal undoes the input blocking.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Bsn.Shared.Views;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;
using BB.Features.Overlays.Views;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.User.Extensions;
using BB.Features.User.Models;
using BB.Features.Views.Components;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne;
using PackageAttributes;
using IContentManager = Monosyne.Content.IHierarchicContentManager;

namespace BB.Features.InviteFriends.Views
{
    /// <summary>
    /// The attribute names the scene folder and object file; the ids looked up in
    /// InitializeComponents and the state and event names sent by the helpers are expected to exist
    /// in that scene.
    /// </summary>
    [SceneResource("builtin/features/popups/shared/invite_friends", "invite_friends.object")]
    public class InviteFriendsPopup : PopupWithFrame<InviteFriendsPopupResult>, IInviteFriendsPopup
    {
        /// <summary>
        /// Default title, set in the constructor; it is replaced only when HideRallyTab is called
        /// with useShortTitle true.
        /// </summary>
        private const string PopupTitle = "Invite & Rally Friends";
        /// <summary>
        /// Short title used once the tab strip is switched to two tabs.
        /// </summary>
        private const string PopupTitleWithoutRallyTab = "Invite Friends";
        /// <summary>
        /// Label for the invite/rally button while the invite tab is active, looked up through
        /// _tabButtonTextMapper.
        /// </summary>
        private const string InviteButtonText = "Invite";
        /// <summary>
        /// Label for the same button while the rally tab is active.
        /// </summary>
        private const string RallyButtonText = "Rally";
        /// <summary>
        /// Two placeholders: {0} takes the selected count and {1} the total, filled by
        /// SetSelectedFriendsText.
        /// </summary>
        private const string YouHaveSelectedFriendsFormat = "You have selected {0} of {1} friends.";
        /// <summary>
        /// Used only to play the button sound when select-all is clicked.
        /// </summary>
        private readonly ICommonSounds _sounds;
        /// <summary>
        /// Created once in the constructor and reused; ShowLoading attaches it to the spinner
        /// placeholder, and its handle detaches it again.
        /// </summary>
        private readonly ILoadingView _loadingView;
        /// <summary>
        /// Friends list placed inside _friend_list_ph and sized to it; UpdateData forwards straight
        /// to it, and ShowLoading hides or shows its Content.
        /// </summary>
        private readonly IFriendsView _friendsView;
        /// <summary>
        /// Avatar in the search result panel; SetUserFound replaces its ViewModel for each found
        /// user.
        /// </summary>
        private readonly IUserAvatarView _avatarView;
        /// <summary>
        /// Builds the avatar view model from avatar, frame id and indication model in SetUserFound.
        /// </summary>
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        /// <summary>
        /// Built over the rally-tab editor with the touch translator and disposed in OnDispose;
        /// this class makes no other call on it.
        /// </summary>
        private readonly HideInputBehavior<VisualLineCursor, GlyphLineProvider> _rallyTabHideInputBehavior;
        /// <summary>
        /// Same kind of behavior, built over the search-tab editor.
        /// </summary>
        private readonly HideInputBehavior<VisualLineCursor, GlyphLineProvider> _searchTabHideInputBehavior;
        /// <summary>
        /// Maps each tab to its button; ActiveInvitePopupTab walks it to set every tab button's
        /// state.
        /// </summary>
        private readonly Dictionary<InvitePopupTab, ButtonNode> _tabButtonMapper;
        /// <summary>
        /// Maps each tab to the text written on _btn_title.
        /// </summary>
        private readonly Dictionary<InvitePopupTab, string> _tabButtonTextMapper;
        /// <summary>
        /// Handles the unfriend confirmation: it is given the tooltip node and the unfriend button,
        /// and reports back through ClickConfirmed and ButtonHidden.
        /// </summary>
        private readonly IConfirmationTooltipComponent _confirmationTooltipComponent;
        /// <summary>
        /// True after a friend-button click sent "show" to the unfriend panel; starts false.
        /// </summary>
        private bool _isFriendsPanelOpened;
        /// <summary>
        /// Scene nodes from here down are assigned in InitializeComponents; _content switches
        /// between the table, invite and search states.
        /// </summary>
        private ControlNode _content;
        private ControlNode _tooltip_ph;
        private ControlNode _invite_tabs;
        /// <summary>
        /// Friend-table state: invite/rally button, selection text, credits text, scroll bar, list
        /// and spinner placeholders, select-all and the rally editor field.
        /// </summary>
        private ContainerNode _state_table;
        /// <summary>
        /// Invite state: invite and other buttons, title, credits description, share link and copy
        /// animation node.
        /// </summary>
        private ControlNode _state_invite;
        /// <summary>
        /// Search state: search button, result panel, spinner placeholder, user-id field and info
        /// button.
        /// </summary>
        private ContainerNode _state_search;
        private ButtonNode _search_tab;
        private ButtonNode _rally_tab;
        private ButtonNode _invite_tab;
        /// <summary>
        /// Both this button and _btn_invite raise InviteClicked; it starts disabled and
        /// SetSendButtonState enables or disables it.
        /// </summary>
        private ButtonNode _invite_rally_btn;
        private BitmapTextNode _friends_selected_txt;
        private MultilineBitmapTextNode _credits_txt;
        private ContainerNode _scroll_bar;
        private ContainerNode _friend_list_ph;
        private ContainerNode _spinner_ph;
        /// <summary>
        /// Checkbox whose Checked value SelectAllBtnOnClicked forwards; it is enabled and disabled
        /// through the "up" and "dis" events.
        /// </summary>
        private CheckBoxNode _select_all_btn;
        /// <summary>
        /// Field node around the rally-tab editor; ShowLoading blocks its events while loading.
        /// </summary>
        private RasterizerNode _search_field;
        private ButtonNode _btn_invite;
        private ControlNode _credits_desc;
        private ControlNode _invite_title;
        private ButtonNode _btn_other;
        private ControlNode _share_link;
        private ControlNode _invite_friend_copy_states;
        private ButtonNode _search_btn;
        private ControlNode _search_result;
        private ContainerNode _spinner_search_ph;
        private RasterizerNode _search_user_field;
        private ButtonNode _info_btn;
        private SoundNode _search_tab_mc_sfxButtonSound;
        private SoundNode _rally_tab_mc_sfxButtonSound;
        private SoundNode _invite_tab_mc_sfxButtonSound;
        /// <summary>
        /// Label inside the invite/rally button, rewritten whenever a tab is set active.
        /// </summary>
        private BitmapTextNode _btn_title;
        private ContainerNode _scroll_bar_bg;
        private ContainerNode _scroll_bar_container;
        private BitmapTextNode _btn_txt;
        /// <summary>
        /// Rally-tab editor found under _search_field; each of its text changes is forwarded as
        /// SearchTextChanged.
        /// </summary>
        private TextLineEditorNode _editor_node;
        private BitmapTextNode _credits_friends_amount;
        private BitmapTextNode _credits_lvl_amount;
        private BitmapTextNode _earn_credits_lbl;
        private ButtonNode _send_invite_btn;
        /// <summary>
        /// Unfriend panel moved through none, show, static and hide; the friend button toggles it
        /// between show and hide.
        /// </summary>
        private ControlNode _unfriend_btn_anim;
        private ButtonNode _profile_btn;
        private ButtonNode _friend_btn;
        private ButtonNode _addfriend_btn;
        private ButtonNode _accept_friend_btn;
        private TtfTextNode _user_name;
        private ContainerNode _avatar_ph;
        private ControlNode _tooltip_confirm;
        /// <summary>
        /// Search-tab editor; its text gates the search button and GetSearchTabText reads it.
        /// </summary>
        private TextLineEditorNode _search_editor_node;
        private SoundNode _invite_rally_btn_mc_sfxButtonSound;
        private SoundNode _btn_invite_mc_sfxButtonSound;
        private SoundNode _btn_other_mc_sfxButtonSound;
        private SoundNode _search_btn_mc_sfxButtonSound;
        /// <summary>
        /// Scroll bar widget handed to FriendsView together with _scroll_bar.
        /// </summary>
        private SpriteScrollBarNode _scroll_bar_container_scroll_bar;
        private ControlNode _unfriend_btn_state;
        private BitmapTextNode _tf_profile;
        private ControlNode _arrow_states;
        private BitmapTextNode _change_count;
        private TtfTextNode _editor_node_search_txt;
        private TtfTextNode _search_editor_node_search_txt;
        private ControlNode _editor_node_container;
        private ControlNode _search_editor_node_container;
        private SoundNode _send_invite_btn_mc_sfxButtonSound;
        private SoundNode _profile_btn_mc_sfxButtonSound;
        private SoundNode _friend_btn_mc_sfxButtonSound;
        private SoundNode _addfriend_btn_mc_sfxButtonSound;
        private SoundNode _accept_friend_btn_mc_sfxButtonSound;
        private BitmapTextNode _friend_btn_tf_report;
        /// <summary>
        /// A collection because InitializeComponents gathers every "tf_report" under the add-friend
        /// button.
        /// </summary>
        private IReadOnlyCollection<BitmapTextNode> _addfriend_btn_tf_report;
        private MultilineBitmapTextNode _accept_friend_btn_tf_report;
        /// <summary>
        /// Unfriend button, reached only through the confirmation tooltip component; no click
        /// handler is attached to it directly here.
        /// </summary>
        private ButtonNode _unfriend_btn;
        private BitmapTextNode _unfriend_btn_state_tf_profile;
        private ControlNode _unfriend_msg;
        private SpriteNode _arrow_top;
        private SpriteNode _arrow_bottom;
        private SpriteNode _editor_node_container_cursor_anim;
        private SpriteNode _search_editor_node_container_cursor_anim;
        private BitmapTextNode _unfriend_btn_tf_profile;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscriber cannot throw a
        /// NullReferenceException.
        /// </summary>
        public event Action<InvitePopupTab> TabChanged = (InvitePopupTab a) => { };

        /// <summary>
        /// Raised on text changes in the rally-tab editor, with the new text.
        /// </summary>
        public event Action<string> SearchTextChanged = (string a) => { };

        /// <summary>
        /// Carries the checkbox state read after the click.
        /// </summary>
        public event Action<bool> SelectAllStateChanged = (bool a) => { };

        /// <summary>
        /// Shared by the invite/rally button and the invite-state invite button, so a listener
        /// cannot tell which one was pressed.
        /// </summary>
        public event Action InviteClicked = () => { };

        /// <summary>
        /// Raised by the other button in the invite state.
        /// </summary>
        public event Action OthersClicked = () => { };

        /// <summary>
        /// Raised by the search button; the typed id is read separately through GetSearchTabText.
        /// </summary>
        public event Action SearchClicked = () => { };

        /// <summary>
        /// Raised only after the confirmation tooltip reports a confirmed click, never by the
        /// unfriend button itself.
        /// </summary>
        public event Action UnfriendButtonClicked = () => { };

        /// <summary>
        /// Raised by the profile button in the search result panel.
        /// </summary>
        public event Action ProfileButtonClicked = () => { };


        /// <summary>
        /// Raised by the add-friend button in the search result panel.
        /// </summary>
        public event Action AddFriendButtonClicked = () => { };


        /// <summary>
        /// Raised by the accept-friend button, which is shown for pending invitations.
        /// </summary>
        public event Action AcceptFriendshipButtonClicked = () => { };


        /// <summary>
        /// Raised by the info button in the search state.
        /// </summary>
        public event Action SearchInfoButtonClicked = () => { };

        /// <summary>
        /// Raised from OnShowed each time the popup is shown.
        /// </summary>
        public event Action Appeared = () => { };

        /// <summary>
        /// Raised by the send-invite button in the search result panel.
        /// </summary>
        public event Action SearchSendInviteButtonClicked = () => { };

        /// <summary>
        /// The translator feeds only the two hide-input behaviors, and the input manager feeds only
        /// the confirmation tooltip; the avatar and loading views come from factories, while the
        /// friends list is created directly.
        /// </summary>
        public InviteFriendsPopup(
            ContainerNode rootNode,
            IContentManager contentManager, IUiFactory uiFactory,
            ICommonSounds sounds,
            AbstractTouchTranslator translator,
            InputManager inputManager,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            IUserAvatarViewFactory avatarViewFactory) : base(rootNode, contentManager, uiFactory)
        {
            _sounds = sounds;
            _avatarViewModelFactory = avatarViewModelFactory;
            // The loading view is created here but not attached; ShowLoading attaches it on
            // demand.
            _loadingView = uiFactory.Create<ILoadingView>(true);
            // The constructor body reads scene fields such as _friend_list_ph and _editor_node, so
            // it relies on the base constructor having already run InitializeComponents; moving
            // these reads before that point would find them null.
            _friendsView = new FriendsView(Game, uiFactory, _friend_list_ph.BoundingRect.Size(), 8,
                _scroll_bar_container_scroll_bar, _scroll_bar);
            // Adding the list under its placeholder puts it inside the table state; OnDispose
            // removes it before disposing it.
            _friend_list_ph.AddChild(_friendsView);
            // Each editor gets its own behavior, built from the same translator.
            _rallyTabHideInputBehavior = new HideInputBehavior<VisualLineCursor, GlyphLineProvider>(translator,
                _editor_node);
            _searchTabHideInputBehavior = new HideInputBehavior<VisualLineCursor, GlyphLineProvider>(translator,
                _search_editor_node);
            // Only the search-tab editor is set to plain text soft input; the rally-tab editor
            // keeps whatever input type the scene gives it.
            _search_editor_node.SoftInputType = SoftInputType.Text;
            // The avatar view is sized to its placeholder's bounds and lives in the search result
            // panel.
            _avatarView = avatarViewFactory.Create(_avatar_ph.BoundingRect.Size());
            _avatar_ph.AddChild(_avatarView);

            // Every popup starts with the three-tab title; HideRallyTab may shorten it later.
            Title = PopupTitle;
            // The search button starts disabled because the search editor starts empty;
            // OnSearchTabTextChanged re-enables it once non-blank text is typed.
            Search_btn_Dis();
            // This clear runs before the TextChanged subscriptions below, so it reaches no
            // SearchTextChanged handler.
            ResetSearchTextField();
            // The rally-tab editor forwards every change, including empty text, straight to
            // SearchTextChanged; it does not touch the search button.
            _editor_node.EditableText.TextChanged += s => SearchTextChanged(s);
            // The search-tab editor does not raise SearchTextChanged; its text is only read on
            // demand through GetSearchTabText.
            _search_editor_node.EditableText.TextChanged += OnSearchTabTextChanged;
            // Tab clicks only raise TabChanged; the tab visuals and button label change only when
            // a caller sets ActiveInvitePopupTab.
            _invite_tab.Clicked += () => TabChanged(InvitePopupTab.InviteFriendsTab);
            _rally_tab.Clicked += () => TabChanged(InvitePopupTab.RallyFriendsTab);
            _search_tab.Clicked += () => TabChanged(InvitePopupTab.SearchFriendsTab);
            // A named handler is used so the sound plays before the new state is reported.
            _select_all_btn.Clicked += SelectAllBtnOnClicked;
            _invite_rally_btn.Clicked += () => InviteClicked();
            _btn_invite.Clicked += () => InviteClicked();
            _btn_other.Clicked += () => OthersClicked();
            _search_btn.Clicked += () => SearchClicked();
            _info_btn.Clicked += () => SearchInfoButtonClicked();
            _profile_btn.Clicked += () => ProfileButtonClicked();
            // The friend button raises no public event; it only opens or closes the unfriend panel
            // here.
            _friend_btn.Clicked += OnToggleFriendPanel;
            _addfriend_btn.Clicked += () => AddFriendButtonClicked();
            _accept_friend_btn.Clicked += () => AcceptFriendshipButtonClicked();
            _send_invite_btn.Clicked += () => SearchSendInviteButtonClicked();
            // The tooltip is looked up with the verifying lookup rather than through the
            // _tooltip_confirm field, so a missing node fails here instead of passing null into
            // the component.
            _confirmationTooltipComponent = new ConfirmationTooltipComponent(inputManager,
                _rootNode.FindByIdAndVerify<ControlNode>("tooltip_confirm"),
                _unfriend_btn);
            // The confirmed click becomes UnfriendButtonClicked; OnDispose removes this handler.
            _confirmationTooltipComponent.ClickConfirmed += OnUnfriendConfirmed;
            // ButtonHidden resets the open flag so the next friend-button click sends "show"
            // again; without it the toggle would fall out of step after the tooltip hides the
            // panel itself.
            _confirmationTooltipComponent.ButtonHidden += OnFriendButtonHidden;
            // The invite/rally button starts disabled until SetSendButtonState reports at least
            // one selected friend.
            Invite_rally_btn_Dis();

            // Every InvitePopupTab value used by ActiveInvitePopupTab must have an entry here and
            // in _tabButtonTextMapper, or the indexer throws KeyNotFoundException.
            _tabButtonMapper =
                new Dictionary<InvitePopupTab, ButtonNode>
                {
                    { InvitePopupTab.InviteFriendsTab, _invite_tab },
                    { InvitePopupTab.RallyFriendsTab, _rally_tab },
                    { InvitePopupTab.SearchFriendsTab, _search_tab }
                };
            // The search tab maps to an empty label because the invite/rally button lives in the
            // table state, which is not shown on the search tab.
            _tabButtonTextMapper =
                new Dictionary<InvitePopupTab, string>
                {
                    { InvitePopupTab.InviteFriendsTab, InviteButtonText },
                    { InvitePopupTab.RallyFriendsTab, RallyButtonText },
                    { InvitePopupTab.SearchFriendsTab, string.Empty }
                };
            // The copy-invite-link component is built from the rootNode argument and exposed
            // through InviteLinkComponent; this class makes no further calls on it.
            InviteLinkComponent = new BsnCopyInviteLinkAnimationComponent(rootNode);
        }

        /// <summary>
        /// Write-only: setting a tab moves its button to "active" and every other tab button to
        /// "up", then relabels the invite/rally button. The hidden search tab is still driven to
        /// "up".
        /// </summary>
        public InvitePopupTab ActiveInvitePopupTab
        {
            // Example: setting RallyFriendsTab sends "active" to the rally tab and "up" to the
            // invite and search tabs, then writes "Rally" on _btn_title.
            set
            {
                foreach (var tabButton in _tabButtonMapper)
                {
                    tabButton.Value.ToState(tabButton.Key == value ? "active" : "up");
                }

                // A value missing from _tabButtonTextMapper throws here, after the tab states have
                // already changed.
                _btn_title.SetText(_tabButtonTextMapper[value]);
            }
        }

        /// <summary>
        /// Taken from Content on each read rather than cached.
        /// </summary>
        public IFramePulse FramePulse => Content.GetFramePulse();

        /// <summary>
        /// Exposes the tooltip_ph node that InitializeComponents finds under the root.
        /// </summary>
        public ContainerNode InfoTooltipPlaceholder => _tooltip_ph;

        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        public IBsnCopyInviteLinkAnimationComponent InviteLinkComponent { get; }

        /// <summary>
        /// The count is passed through unchanged and may differ from friends.Count; FriendsView
        /// decides how the two are used.
        /// </summary>
        public void UpdateData(IList<FriendViewModel> friends, int count)
        {
            _friendsView.UpdateData(friends, count);
        }

        /// <summary>
        /// Shows the spinner and blocks tab, send and search-field input until the returned handle
        /// is disposed. Disposing always unhides the friends list and re-enables select-all,
        /// whatever hideFriends or the prior state was. The search tab is not blocked. Calling this
        /// twice before disposing adds the same loading view twice to the placeholder.
        /// </summary>
        public IDisposable ShowLoading(bool hideFriends)
        {
            // Attaches the shared loading view to the table's spinner placeholder.
            _spinner_ph.AddChild(_loadingView);
            // With hideFriends false the list stays visible under the spinner; with true it
            // disappears until the handle is disposed.
            _friendsView.Content.Hidden = hideFriends;

            // _search_field is the rally editor's field in the table state; the search state's own
            // user-id field is not blocked.
            _invite_tab.BlockEvents = true;
            _rally_tab.BlockEvents = true;
            _invite_rally_btn.BlockEvents = true;
            _search_field.BlockEvents = true;

            // Select-all is disabled through its "dis" state rather than through BlockEvents.
            DisableSelectWidgets();

            // The handle should be disposed exactly once; a second dispose removes the loading
            // view again and re-runs the enable steps.
            return new DisposableSource(() =>
            {
                // Detaches the view that was added above.
                _spinner_ph.RemoveChild(_loadingView);
                _friendsView.Content.Hidden = false;
                _invite_tab.BlockEvents = false;
                _rally_tab.BlockEvents = false;
                _invite_rally_btn.BlockEvents = false;
                _search_field.BlockEvents = false;

                EnableSelectWidgets();
            });
        }

        public void SetSelectAll(bool isSelect)
        {
            _select_all_btn.Checked = isSelect;
        }

        public void SetCreditsText(string credits)
        {
            // The text is shown as given; no formatting is applied here.
            _credits_txt.SetText(credits);
        }

        public void SetSelectedFriendsText(int selected, int total)
        {
            // The format takes selected then total, e.g. 3 and 10 give "You have selected 3 of 10
            // friends."
            _friends_selected_txt.SetText(string.Format(YouHaveSelectedFriendsFormat, selected, total));
        }

        /// <summary>
        /// Zero and negative counts both disable the button; any positive count enables it.
        /// </summary>
        public void SetSendButtonState(int selected)
        {
            if (selected > 0)
            {
                Invite_rally_btn_Up();
            }
            else
            {
                Invite_rally_btn_Dis();
            }
        }

        public void EnableSelectWidgets()
        {
            // Sends "up" to the select-all checkbox; the ShowLoading handle calls this when it is
            // disposed.
            Select_all_btn_Up();
        }

        public void DisableSelectWidgets()
        {
            // Sends "dis" to the select-all checkbox; ShowLoading calls this while loading.
            Select_all_btn_Dis();
        }

        public void ShowInviteButton()
        {
            // The content state is switched to invite first; the inner invite layout then chooses
            // which buttons show within it.
            Content_StateInvite();
            State_invite_State1btnInvite();
        }

        public void ShowInviteAndOthersButtons()
        {
            Content_StateInvite();
            // Two-button layout with both the invite and the other button.
            State_invite_State2btnInviteOther();
        }

        public void ShowFriendsTable()
        {
            // Switches the content state only; list data and button states are left as they were.
            Content_StateTable();
        }

        /// <summary>
        /// Clears the search editor after switching state; this fires OnSearchTabTextChanged with
        /// empty text, which disables the search button.
        /// </summary>
        public void ShowSearchTable()
        {
            // The result panel goes back to its default state, so an earlier found user is no
            // longer shown.
            Content_StateSearch();
            Search_result_Default();
            _search_editor_node.EditableText.SetText(string.Empty);
        }

        public void SetUserNotFound()
        {
            // Only the result state changes; the avatar, name and buttons from an earlier result
            // are not reset here.
            Search_result_NotExist();
        }

        public void SetUserFoundHimself()
        {
            // Same as SetUserNotFound, for the case where the searched id is the user's own.
            Search_result_YourId();
        }

        /// <summary>
        /// model and model.Profile must not be null. The relation check runs first: a friend always
        /// gets the friend layout, whatever the invitation status, and only non-friends fall
        /// through to Sent, Pending or none.
        /// </summary>
        public void SetUserFound(FriendsCenterUserModel model, bool canUnfriend, bool withSocialIcon)
        {
            var profile = model.Profile;

            // The result state is entered before the avatar, name and buttons are filled in.
            Search_result_Result();

            // The indication model is the same in both branches except for SocialIcon versus None,
            // chosen by withSocialIcon.
            _avatarView.ViewModel = _avatarViewModelFactory.Create(
                profile.Avatar, model.FrameId, withSocialIcon
                                                   ? (model).ToIndicationModel(
                                                       BB.Features.User.Avatar.Models.UserAvatarIndicationType
                                                          .SocialIcon)
                                                   : (model).ToIndicationModel(
                                                       BB.Features.User.Avatar.Models.UserAvatarIndicationType.None));
            // The user name is shown exactly as the profile holds it.
            _user_name.SetText(profile.UserName);

            // Example: a non-friend with invitation Pending gets the accept button, one with Sent
            // gets the disabled add-friend button, and any other status gets the enabled
            // add-friend button.
            if (model.Relations.IsFriend)
            {
                SetFriendLayout(canUnfriend);
            }
            else
            {
                if (model.Invitation == FriendsCenterInvitationStatus.Sent)
                {
                    SetInvitationSentLayout();
                }
                else if (model.Invitation == FriendsCenterInvitationStatus.Pending)
                {
                    SetPendingInvitationLayout();
                }
                else
                {
                    SetNoneFriendLayout();
                }
            }

            // Profile access is decided by the profile's privacy together with the friend flag,
            // separately from the relation layout above, so a friend can still see a disabled
            // profile button.
            if (profile.Privacy.IsProfileAvailable(model.Relations.IsFriend))
            {
                Profile_btn_Up();
            }
            else
            {
                Profile_btn_Disabled();
            }
        }

        /// <summary>
        /// Only hides the tab button; the tab-count layout is switched separately by HideRallyTab.
        /// </summary>
        public void DisableSearchTab()
        {
            _search_tab.Hidden = true;
        }

        public string GetSearchTabText()
        {
            // Returns the raw text, untrimmed and possibly whitespace only, even though the button
            // gating treats whitespace as empty.
            return _search_editor_node.EditableText.Text;
        }

        /// <summary>
        /// Credit amounts are comma-grouped, e.g. 25000 shows as "25,000"; friend count and level
        /// are shown as plain integers.
        /// </summary>
        public void SetCreditsAmountOnInviteTab(InviteRewardInfo rewardInfo)
        {
            // Title and description are moved with ToState directly rather than through the event
            // helpers.
            _invite_title.ToState("title");
            _earn_credits_lbl.SetText(rewardInfo.CreditsAmount.ToCommaSeparatedString());
            _credits_desc.ToState("description");
            _credits_friends_amount.SetText(rewardInfo.MaxFriends.ToString());
            _credits_lvl_amount.SetText(rewardInfo.ApplicableLevel.ToString());
        }

        public void ShowWebLayout()
        {
            // The web layout shows one invite button in its web variant.
            Content_StateInvite();
            State_invite_State1btnInviteWeb();
        }

        /// <summary>
        /// Each layout method sets all three relation buttons and collapses the unfriend panel, so
        /// calling them in any order leaves exactly one relation button visible.
        /// </summary>
        public void SetNoneFriendLayout()
        {
            // Non-friends see only the enabled add-friend button.
            Addfriend_btn_Up();
            Accept_friend_btn_Hide();
            Friend_btn_Hide();
            Unfriend_btn_anim_None();
        }

        public void SetPendingInvitationLayout()
        {
            // A pending invitation shows only the accept button.
            Accept_friend_btn_Up();
            Addfriend_btn_Hide();
            Friend_btn_Hide();
            Unfriend_btn_anim_None();
        }

        public void SetInvitationSentLayout()
        {
            // A sent invitation keeps the add-friend button visible, in its disabled state,
            // instead of hiding it.
            Addfriend_btn_Disabled();
            Accept_friend_btn_Hide();
            Friend_btn_Hide();
            Unfriend_btn_anim_None();
        }

        /// <summary>
        /// The panel is reset to "none" before the unfriend state is chosen. _isFriendsPanelOpened
        /// is not reset here, so the next toggle may send "hide" to a collapsed panel.
        /// </summary>
        public void SetFriendLayout(bool canUnfriend)
        {
            Friend_btn_Up();
            Addfriend_btn_Hide();
            Accept_friend_btn_Hide();
            Unfriend_btn_anim_None();
            // canUnfriend only chooses active or disabled inside the unfriend panel; the panel
            // stays collapsed until the friend button is clicked.
            if (canUnfriend)
            {
                Unfriend_btn_state_Active();
            }
            else
            {
                Unfriend_btn_state_Disabled();
            }
        }

        /// <summary>
        /// The title changes only when useShortTitle is true; there is no path back to three tabs
        /// or the long title here.
        /// </summary>
        public void HideRallyTab(bool useShortTitle)
        {
            // Switches the tab strip to its two-tab layout; which buttons remain is set by the
            // scene.
            Invite_tabs_2Tabs();
            if (useShortTitle)
            {
                Title = PopupTitleWithoutRallyTab;
            }
        }

        public void ShowGuestLayout()
        {
            Content_StateInvite();
            // The guest layout uses the one-button invite-other variant.
            State_invite_State1btnInviteOther();
        }

        public void SetIdSearch(string id)
        {
            // Setting the id raises OnSearchTabTextChanged, so a non-blank id also enables the
            // search button.
            _search_editor_node.EditableText.SetText(id);
        }

        /// <summary>
        /// The tooltip component and the child views are detached and disposed before the base
        /// teardown. ButtonHidden is left subscribed, but the component is disposed right after.
        /// </summary>
        protected override void OnDispose()
        {
            // The handler is removed before disposal, so no late confirmation reaches
            // UnfriendButtonClicked.
            _confirmationTooltipComponent.ClickConfirmed -= OnUnfriendConfirmed;
            _confirmationTooltipComponent.Dispose();

            // Each child view is detached from its placeholder before it is disposed.
            _spinner_ph.RemoveChild(_loadingView);
            _loadingView.Dispose();
            _friend_list_ph.RemoveChild(_friendsView);
            _friendsView.Dispose();

            // The hide-input behaviors are disposed after the views, and the base teardown runs
            // last.
            _rallyTabHideInputBehavior.Dispose();
            _searchTabHideInputBehavior.Dispose();

            base.OnDispose();
        }

        protected override void OnShowed()
        {
            // Appeared is raised before the base OnShowed runs, so handlers see the popup before
            // base show logic finishes.
            Appeared();
            base.OnShowed();
        }

        private void ResetSearchTextField()
        {
            // Clears only the rally-tab editor, by setting Text directly.
            _editor_node.EditableText.Text = string.Empty;
        }

        private void SelectAllBtnOnClicked()
        {
            // Plays the common button sound before the state is reported.
            _sounds.PlayButtonSound();
            // The checkbox's Checked value is read after the click, so the event carries the new
            // state.
            SelectAllStateChanged(_select_all_btn.Checked);
        }

        private void OnSearchTabTextChanged(string text)
        {
            // Whitespace-only text counts as empty and keeps search disabled.
            if (string.IsNullOrWhiteSpace(text))
            {
                // Example: "  " sends "dis" to the search button, and "12345" sends "up".
                Search_btn_Dis();
            }
            else
            {
                Search_btn_Up();
            }
        }

        private void OnUnfriendConfirmed()
        {
            // Forwards the tooltip's confirmation as the public event.
            UnfriendButtonClicked();
        }

        private void OnFriendButtonHidden()
        {
            _isFriendsPanelOpened = false;
        }

        /// <summary>
        /// Each click flips the flag after choosing the event, so clicks alternate "show" and
        /// "hide" starting with "show".
        /// </summary>
        private void OnToggleFriendPanel()
        {
            _unfriend_btn_anim.ToState(_isFriendsPanelOpened ? "hide" : "show");
            // The flag is flipped without checking the panel's actual state, so it depends on
            // OnFriendButtonHidden to stay in step.
            _isFriendsPanelOpened = !_isFriendsPanelOpened;
        }

        /// <summary>
        /// The methods below each send one named event to a node's state machine; the names must
        /// match the scene's states, and the _Async variants return a task from SendEventAsync
        /// instead.
        /// </summary>
        private void Content_StateTable() => _content.StateMachine.SendEvent("state_table");

        /// <summary>
        /// Each async helper passes its node and event name to SendEventAsync and returns that
        /// task.
        /// </summary>
        private Task Content_StateTable_Async() => SendEventAsync(_content, "state_table");

        private void Content_StateInvite() => _content.StateMachine.SendEvent("state_invite");

        private Task Content_StateInvite_Async() => SendEventAsync(_content, "state_invite");

        private void Content_StateSearch() => _content.StateMachine.SendEvent("state_search");

        private Task Content_StateSearch_Async() => SendEventAsync(_content, "state_search");

        /// <summary>
        /// "up" and "dis" for the invite/rally button are the pair SetSendButtonState chooses
        /// between.
        /// </summary>
        private void Invite_rally_btn_Up() => _invite_rally_btn.StateMachine.SendEvent("up");

        private Task Invite_rally_btn_Up_Async() => SendEventAsync(_invite_rally_btn, "up");

        private void Invite_rally_btn_Dis() => _invite_rally_btn.StateMachine.SendEvent("dis");

        private Task Invite_rally_btn_Dis_Async() => SendEventAsync(_invite_rally_btn, "dis");

        private void Select_all_btn_Up() => _select_all_btn.StateMachine.SendEvent("up");

        private Task Select_all_btn_Up_Async() => SendEventAsync(_select_all_btn, "up");

        private void Select_all_btn_Dis() => _select_all_btn.StateMachine.SendEvent("dis");

        private Task Select_all_btn_Dis_Async() => SendEventAsync(_select_all_btn, "dis");

        /// <summary>
        /// The invite-state layouts (one invite button, invite plus other, one invite-other, and
        /// web) are each chosen by a public Show method.
        /// </summary>
        private void State_invite_State1btnInvite() => _state_invite.StateMachine.SendEvent("state_1btn_invite");

        private Task State_invite_State1btnInvite_Async() => SendEventAsync(_state_invite, "state_1btn_invite");

        private void State_invite_State2btnInviteOther() =>
            _state_invite.StateMachine.SendEvent("state_2btn_invite_other");

        private Task State_invite_State2btnInviteOther_Async() =>
            SendEventAsync(_state_invite, "state_2btn_invite_other");

        private void State_invite_State1btnInviteOther() =>
            _state_invite.StateMachine.SendEvent("state_1btn_invite_other");

        private Task State_invite_State1btnInviteOther_Async() =>
            SendEventAsync(_state_invite, "state_1btn_invite_other");

        private void State_invite_State1btnInviteWeb() =>
            _state_invite.StateMachine.SendEvent("state_1btn_invite_web");

        private Task State_invite_State1btnInviteWeb_Async() =>
            SendEventAsync(_state_invite, "state_1btn_invite_web");

        private void Btn_invite_Up() => _btn_invite.StateMachine.SendEvent("up");

        private Task Btn_invite_Up_Async() => SendEventAsync(_btn_invite, "up");

        private void Credits_desc_Default() => _credits_desc.StateMachine.SendEvent("default");

        private Task Credits_desc_Default_Async() => SendEventAsync(_credits_desc, "default");

        private void Credits_desc_Description() => _credits_desc.StateMachine.SendEvent("description");

        private Task Credits_desc_Description_Async() => SendEventAsync(_credits_desc, "description");

        private void Invite_title_Default() => _invite_title.StateMachine.SendEvent("default");

        private Task Invite_title_Default_Async() => SendEventAsync(_invite_title, "default");

        private void Invite_title_Title() => _invite_title.StateMachine.SendEvent("title");

        private Task Invite_title_Title_Async() => SendEventAsync(_invite_title, "title");

        private void Btn_other_Up() => _btn_other.StateMachine.SendEvent("up");

        private Task Btn_other_Up_Async() => SendEventAsync(_btn_other, "up");

        private void Share_link_Hide() => _share_link.StateMachine.SendEvent("hide");

        private Task Share_link_Hide_Async() => SendEventAsync(_share_link, "hide");

        /// <summary>
        /// The share link has a web state with the same name as the invite web layout.
        /// </summary>
        private void Share_link_State1btnInviteWeb() => _share_link.StateMachine.SendEvent("state_1btn_invite_web");

        private Task Share_link_State1btnInviteWeb_Async() => SendEventAsync(_share_link, "state_1btn_invite_web");

        private void Invite_friend_copy_states_Default() =>
            _invite_friend_copy_states.StateMachine.SendEvent("default");

        private Task Invite_friend_copy_states_Default_Async() =>
            SendEventAsync(_invite_friend_copy_states, "default");

        private void Invite_friend_copy_states_Animate() =>
            _invite_friend_copy_states.StateMachine.SendEvent("animate");

        private Task Invite_friend_copy_states_Animate_Async() =>
            SendEventAsync(_invite_friend_copy_states, "animate");

        /// <summary>
        /// The search button pair is set by the constructor's starting state and by
        /// OnSearchTabTextChanged.
        /// </summary>
        private void Search_btn_Up() => _search_btn.StateMachine.SendEvent("up");

        private Task Search_btn_Up_Async() => SendEventAsync(_search_btn, "up");

        private void Search_btn_Dis() => _search_btn.StateMachine.SendEvent("dis");

        private Task Search_btn_Dis_Async() => SendEventAsync(_search_btn, "dis");

        /// <summary>
        /// The result states default, result, not_exist and your_id are sent by ShowSearchTable,
        /// SetUserFound, SetUserNotFound and SetUserFoundHimself.
        /// </summary>
        private void Search_result_Default() => _search_result.StateMachine.SendEvent("default");

        private Task Search_result_Default_Async() => SendEventAsync(_search_result, "default");

        private void Search_result_Result() => _search_result.StateMachine.SendEvent("result");

        private Task Search_result_Result_Async() => SendEventAsync(_search_result, "result");

        private void Search_result_NotExist() => _search_result.StateMachine.SendEvent("not_exist");

        private Task Search_result_NotExist_Async() => SendEventAsync(_search_result, "not_exist");

        private void Search_result_YourId() => _search_result.StateMachine.SendEvent("your_id");

        private Task Search_result_YourId_Async() => SendEventAsync(_search_result, "your_id");

        private void Send_invite_btn_Up() => _send_invite_btn.StateMachine.SendEvent("up");

        private Task Send_invite_btn_Up_Async() => SendEventAsync(_send_invite_btn, "up");

        private void Send_invite_btn_Dis() => _send_invite_btn.StateMachine.SendEvent("dis");

        private Task Send_invite_btn_Dis_Async() => SendEventAsync(_send_invite_btn, "dis");

        /// <summary>
        /// The layout methods send "none"; the friend-button toggle sends "show" or "hide" through
        /// ToState.
        /// </summary>
        private void Unfriend_btn_anim_None() => _unfriend_btn_anim.StateMachine.SendEvent("none");

        private Task Unfriend_btn_anim_None_Async() => SendEventAsync(_unfriend_btn_anim, "none");

        private void Unfriend_btn_anim_Show() => _unfriend_btn_anim.StateMachine.SendEvent("show");

        private Task Unfriend_btn_anim_Show_Async() => SendEventAsync(_unfriend_btn_anim, "show");

        private void Unfriend_btn_anim_Static() => _unfriend_btn_anim.StateMachine.SendEvent("static");

        private Task Unfriend_btn_anim_Static_Async() => SendEventAsync(_unfriend_btn_anim, "static");

        private void Unfriend_btn_anim_Hide() => _unfriend_btn_anim.StateMachine.SendEvent("hide");

        private Task Unfriend_btn_anim_Hide_Async() => SendEventAsync(_unfriend_btn_anim, "hide");

        /// <summary>
        /// SetFriendLayout chooses between active and disabled from its canUnfriend argument.
        /// </summary>
        private void Unfriend_btn_state_Active() => _unfriend_btn_state.StateMachine.SendEvent("active");

        private Task Unfriend_btn_state_Active_Async() => SendEventAsync(_unfriend_btn_state, "active");

        private void Unfriend_btn_state_Disabled() => _unfriend_btn_state.StateMachine.SendEvent("disabled");

        private Task Unfriend_btn_state_Disabled_Async() => SendEventAsync(_unfriend_btn_state, "disabled");

        private void Unfriend_btn_Up() => _unfriend_btn.StateMachine.SendEvent("up");

        private Task Unfriend_btn_Up_Async() => SendEventAsync(_unfriend_btn, "up");

        private void Unfriend_msg_Default() => _unfriend_msg.StateMachine.SendEvent("default");

        private Task Unfriend_msg_Default_Async() => SendEventAsync(_unfriend_msg, "default");

        private void Unfriend_msg_Hide() => _unfriend_msg.StateMachine.SendEvent("hide");

        private Task Unfriend_msg_Hide_Async() => SendEventAsync(_unfriend_msg, "hide");

        private void Unfriend_msg_Show() => _unfriend_msg.StateMachine.SendEvent("show");

        private Task Unfriend_msg_Show_Async() => SendEventAsync(_unfriend_msg, "show");

        /// <summary>
        /// SetUserFound chooses between these from its privacy check.
        /// </summary>
        private void Profile_btn_Up() => _profile_btn.StateMachine.SendEvent("up");

        private Task Profile_btn_Up_Async() => SendEventAsync(_profile_btn, "up");

        private void Profile_btn_Disabled() => _profile_btn.StateMachine.SendEvent("disabled");

        private Task Profile_btn_Disabled_Async() => SendEventAsync(_profile_btn, "disabled");

        private void Friend_btn_Hide() => _friend_btn.StateMachine.SendEvent("hide");

        private Task Friend_btn_Hide_Async() => SendEventAsync(_friend_btn, "hide");

        private void Friend_btn_Up() => _friend_btn.StateMachine.SendEvent("up");

        private Task Friend_btn_Up_Async() => SendEventAsync(_friend_btn, "up");

        private void Arrow_states_Top() => _arrow_states.StateMachine.SendEvent("top");

        private Task Arrow_states_Top_Async() => SendEventAsync(_arrow_states, "top");

        private void Arrow_states_Bottom() => _arrow_states.StateMachine.SendEvent("bottom");

        private Task Arrow_states_Bottom_Async() => SendEventAsync(_arrow_states, "bottom");

        /// <summary>
        /// The add-friend button has three states: hidden for friends and pending invitations, up
        /// for other non-friends, and disabled once an invitation is sent.
        /// </summary>
        private void Addfriend_btn_Hide() => _addfriend_btn.StateMachine.SendEvent("hide");

        private Task Addfriend_btn_Hide_Async() => SendEventAsync(_addfriend_btn, "hide");

        private void Addfriend_btn_Up() => _addfriend_btn.StateMachine.SendEvent("up");

        private Task Addfriend_btn_Up_Async() => SendEventAsync(_addfriend_btn, "up");

        private void Addfriend_btn_Disabled() => _addfriend_btn.StateMachine.SendEvent("disabled");

        private Task Addfriend_btn_Disabled_Async() => SendEventAsync(_addfriend_btn, "disabled");

        private void Accept_friend_btn_Hide() => _accept_friend_btn.StateMachine.SendEvent("hide");

        private Task Accept_friend_btn_Hide_Async() => SendEventAsync(_accept_friend_btn, "hide");

        private void Accept_friend_btn_Up() => _accept_friend_btn.StateMachine.SendEvent("up");

        private Task Accept_friend_btn_Up_Async() => SendEventAsync(_accept_friend_btn, "up");

        private void Tooltip_confirm_None() => _tooltip_confirm.StateMachine.SendEvent("none");

        private Task Tooltip_confirm_None_Async() => SendEventAsync(_tooltip_confirm, "none");

        private void Tooltip_confirm_BounceIn() => _tooltip_confirm.StateMachine.SendEvent("bounce_in");

        private Task Tooltip_confirm_BounceIn_Async() => SendEventAsync(_tooltip_confirm, "bounce_in");

        private void Tooltip_confirm_StaticView() => _tooltip_confirm.StateMachine.SendEvent("static_view");

        private Task Tooltip_confirm_StaticView_Async() => SendEventAsync(_tooltip_confirm, "static_view");

        private void Tooltip_confirm_BounceOut() => _tooltip_confirm.StateMachine.SendEvent("bounce_out");

        private Task Tooltip_confirm_BounceOut_Async() => SendEventAsync(_tooltip_confirm, "bounce_out");

        private void Info_btn_Up() => _info_btn.StateMachine.SendEvent("up");

        private Task Info_btn_Up_Async() => SendEventAsync(_info_btn, "up");

        /// <summary>
        /// The tab strip switches between its three-tab and two-tab layouts; HideRallyTab sends the
        /// two-tab event.
        /// </summary>
        private void Invite_tabs_3Tabs() => _invite_tabs.StateMachine.SendEvent("3_tabs");

        private Task Invite_tabs_3Tabs_Async() => SendEventAsync(_invite_tabs, "3_tabs");

        private void Invite_tabs_2Tabs() => _invite_tabs.StateMachine.SendEvent("2_tabs");

        private Task Invite_tabs_2Tabs_Async() => SendEventAsync(_invite_tabs, "2_tabs");

        /// <summary>
        /// ActiveInvitePopupTab sets these same "up" and "active" names through ToState rather than
        /// through these event helpers.
        /// </summary>
        private void Search_tab_Up() => _search_tab.StateMachine.SendEvent("up");

        private Task Search_tab_Up_Async() => SendEventAsync(_search_tab, "up");

        private void Search_tab_Active() => _search_tab.StateMachine.SendEvent("active");

        private Task Search_tab_Active_Async() => SendEventAsync(_search_tab, "active");

        private void Rally_tab_Up() => _rally_tab.StateMachine.SendEvent("up");

        private Task Rally_tab_Up_Async() => SendEventAsync(_rally_tab, "up");

        private void Rally_tab_Active() => _rally_tab.StateMachine.SendEvent("active");

        private Task Rally_tab_Active_Async() => SendEventAsync(_rally_tab, "active");

        private void Invite_tab_Active() => _invite_tab.StateMachine.SendEvent("active");

        private Task Invite_tab_Active_Async() => SendEventAsync(_invite_tab, "active");

        private void Invite_tab_Up() => _invite_tab.StateMachine.SendEvent("up");

        private Task Invite_tab_Up_Async() => SendEventAsync(_invite_tab, "up");

        /// <summary>
        /// Node lookups follow the scene hierarchy, so each parent must be assigned before its
        /// children are searched. The search runs before base.InitializeComponents.
        /// </summary>
        protected override void InitializeComponents()
        {
            // Top-level nodes come from the root; every later lookup searches under one of these
            // or their descendants.
            _content = _rootNode.FindById<ControlNode>("content");
            _tooltip_ph = _rootNode.FindById<ControlNode>("tooltip_ph");
            _invite_tabs = _rootNode.FindById<ControlNode>("invite_tabs");
            // The three content states are searched under _content, so they are found only if the
            // scene nests them there.
            _state_table = _content.FindById<ContainerNode>("state_table");
            _state_invite = _content.FindById<ControlNode>("state_invite");
            _state_search = _content.FindById<ContainerNode>("state_search");
            // Tab buttons are searched under the tab strip.
            _search_tab = _invite_tabs.FindById<ButtonNode>("search_tab");
            _rally_tab = _invite_tabs.FindById<ButtonNode>("rally_tab");
            _invite_tab = _invite_tabs.FindById<ButtonNode>("invite_tab");
            // Table-state widgets are searched under _state_table.
            _invite_rally_btn = _state_table.FindById<ButtonNode>("invite_rally_btn");
            _friends_selected_txt = _state_table.FindById<BitmapTextNode>("friends_selected_txt");
            _credits_txt = _state_table.FindById<MultilineBitmapTextNode>("credits_txt");
            _scroll_bar = _state_table.FindById<ContainerNode>("scroll_bar");
            _friend_list_ph = _state_table.FindById<ContainerNode>("friend_list_ph");
            _spinner_ph = _state_table.FindById<ContainerNode>("spinner_ph");
            _select_all_btn = _state_table.FindById<CheckBoxNode>("select_all_btn");
            _search_field = _state_table.FindById<RasterizerNode>("search_field");
            // Invite-state widgets are searched under _state_invite.
            _btn_invite = _state_invite.FindById<ButtonNode>("btn_invite");
            _credits_desc = _state_invite.FindById<ControlNode>("credits_desc");
            _invite_title = _state_invite.FindById<ControlNode>("invite_title");
            _btn_other = _state_invite.FindById<ButtonNode>("btn_other");
            _share_link = _state_invite.FindById<ControlNode>("share_link");
            _invite_friend_copy_states = _state_invite.FindById<ControlNode>("invite_friend_copy_states");
            // Search-state widgets are searched under _state_search.
            _search_btn = _state_search.FindById<ButtonNode>("search_btn");
            _search_result = _state_search.FindById<ControlNode>("search_result");
            _spinner_search_ph = _state_search.FindById<ContainerNode>("spinner_search_ph");
            _search_user_field = _state_search.FindById<RasterizerNode>("search_user_field");
            _info_btn = _state_search.FindById<ButtonNode>("info_btn");
            // Each button holds a sound node with the same id "mc_sfxButtonSound", so each one is
            // searched under its own button.
            _search_tab_mc_sfxButtonSound = _search_tab.FindById<SoundNode>("mc_sfxButtonSound");
            _rally_tab_mc_sfxButtonSound = _rally_tab.FindById<SoundNode>("mc_sfxButtonSound");
            _invite_tab_mc_sfxButtonSound = _invite_tab.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_title = _invite_rally_btn.FindById<BitmapTextNode>("btn_title");
            _scroll_bar_bg = _scroll_bar.FindById<ContainerNode>("scroll_bar_bg");
            _scroll_bar_container = _scroll_bar.FindById<ContainerNode>("scroll_bar_container");
            _btn_txt = _select_all_btn.FindById<BitmapTextNode>("btn_txt");
            // The rally editor is found inside the table's search field; the search editor further
            // down is found inside the search state's user field.
            _editor_node = _search_field.FindById<TextLineEditorNode>("editor_node");
            _credits_friends_amount = _credits_desc.FindById<BitmapTextNode>("credits_friends_amount");
            _credits_lvl_amount = _credits_desc.FindById<BitmapTextNode>("credits_lvl_amount");
            _earn_credits_lbl = _invite_title.FindById<BitmapTextNode>("earn_credits_lbl");
            // Result-panel buttons, the name label and the avatar placeholder are searched under
            // _search_result.
            _send_invite_btn = _search_result.FindById<ButtonNode>("send_invite_btn");
            _unfriend_btn_anim = _search_result.FindById<ControlNode>("unfriend_btn_anim");
            _profile_btn = _search_result.FindById<ButtonNode>("profile_btn");
            _friend_btn = _search_result.FindById<ButtonNode>("friend_btn");
            _addfriend_btn = _search_result.FindById<ButtonNode>("addfriend_btn");
            _accept_friend_btn = _search_result.FindById<ButtonNode>("accept_friend_btn");
            _user_name = _search_result.FindById<TtfTextNode>("user_name");
            _avatar_ph = _search_result.FindById<ContainerNode>("avatar_ph");
            _tooltip_confirm = _search_result.FindById<ControlNode>("tooltip_confirm");
            _search_editor_node = _search_user_field.FindById<TextLineEditorNode>("search_editor_node");
            _invite_rally_btn_mc_sfxButtonSound = _invite_rally_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_invite_mc_sfxButtonSound = _btn_invite.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_other_mc_sfxButtonSound = _btn_other.FindById<SoundNode>("mc_sfxButtonSound");
            _search_btn_mc_sfxButtonSound = _search_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // The id "scroll_bar" occurs twice, once for _scroll_bar under the table state and
            // again for this widget under its container; the parent decides which node is found.
            _scroll_bar_container_scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
            _unfriend_btn_state = _unfriend_btn_anim.FindById<ControlNode>("unfriend_btn_state");
            _tf_profile = _profile_btn.FindById<BitmapTextNode>("tf_profile");
            _arrow_states = _friend_btn.FindById<ControlNode>("arrow_states");
            _change_count = _tooltip_confirm.FindById<BitmapTextNode>("change_count");
            // "search_txt" and "container" occur under both editors, so each is looked up under
            // its own editor.
            _editor_node_search_txt = _editor_node.FindById<TtfTextNode>("search_txt");
            _search_editor_node_search_txt = _search_editor_node.FindById<TtfTextNode>("search_txt");
            _editor_node_container = _editor_node.FindById<ControlNode>("container");
            _search_editor_node_container = _search_editor_node.FindById<ControlNode>("container");
            _send_invite_btn_mc_sfxButtonSound = _send_invite_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _profile_btn_mc_sfxButtonSound = _profile_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _friend_btn_mc_sfxButtonSound = _friend_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _addfriend_btn_mc_sfxButtonSound = _addfriend_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _accept_friend_btn_mc_sfxButtonSound = _accept_friend_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // "tf_report" occurs under three buttons, with a different node type expected for
            // each.
            _friend_btn_tf_report = _friend_btn.FindById<BitmapTextNode>("tf_report");
            // The add-friend button may hold several "tf_report" labels, so all are collected,
            // while the other buttons take a single one.
            _addfriend_btn_tf_report = _addfriend_btn.FindAllById<BitmapTextNode>("tf_report");
            _accept_friend_btn_tf_report = _accept_friend_btn.FindById<MultilineBitmapTextNode>("tf_report");
            // The unfriend button sits inside the unfriend state node, which sits inside the panel
            // animation node.
            _unfriend_btn = _unfriend_btn_state.FindById<ButtonNode>("unfriend_btn");
            // "tf_profile" is found under three parents: the profile button, the unfriend state
            // and the unfriend button.
            _unfriend_btn_state_tf_profile = _unfriend_btn_state.FindById<BitmapTextNode>("tf_profile");
            _unfriend_msg = _unfriend_btn_state.FindById<ControlNode>("unfriend_msg");
            _arrow_top = _arrow_states.FindById<SpriteNode>("arrow_top");
            _arrow_bottom = _arrow_states.FindById<SpriteNode>("arrow_bottom");
            // Each editor's cursor animation is found under that editor's own container.
            _editor_node_container_cursor_anim = _editor_node_container.FindById<SpriteNode>("cursor_anim");
            _search_editor_node_container_cursor_anim =
                _search_editor_node_container.FindById<SpriteNode>("cursor_anim");
            _unfriend_btn_tf_profile = _unfriend_btn.FindById<BitmapTextNode>("tf_profile");
            base.InitializeComponents();
        }
    }
}
