/*
 * A popup for adding friends, with an invite area, a search box for looking up a user, and a
 * result area. The result area's "result_states" control switches between init, not_found,
 * found_self, found, found_requested and friend. Every button click is re-raised as a
 * parameterless event, and callers choose layouts through the public Set/Show methods. The search
 * button and soft-keyboard submission are both gated by _isSearchEnable. That flag turns on while
 * the editor holds non-whitespace text. The avatar view is created at the size of its frame
 * placeholder and receives view models from the factory on each found user.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.User.Models;
using BB.Features.Bsn.Shared.Views;
using BB.Features.InviteFriends;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork.Friends.Models;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt.Utils;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterAddFriendsView : Popup<InviteFriendsPopupResult>, INewFriendsCenterAddFriendsView
    {
        private readonly ControlNode _stateInvite;
        private readonly ControlNode _inviteTitle;
        private readonly BitmapTextNode _earnCredits;
        private readonly BitmapTextNode _creditsFriendsAmount;
        private readonly BitmapTextNode _creditsLevelAmount;
        private readonly ControlNode _creditsDesc;
        private readonly ControlNode _searchResultStates;
        private readonly TextLineEditorNode _searchEdit;
        private readonly TextBlockRendererNode _userName;
        private readonly AbstractButtonNode _addFriendButton;
        private readonly AbstractButtonNode _searchButton;
        private readonly HideInputBehavior<VisualLineCursor, GlyphLineProvider> _searchTabHideInputBehavior;
        private readonly ControlNode _levelIcon;
        private readonly ControlNode _socialIcon;
        private readonly AbstractTextRendererNode _levelText;
        private readonly IUserAvatarView _avatarView;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        /// <summary>
        /// Mirrors the search button's state ("up" when true, "disabled" when false) and gates
        /// soft-keyboard submission in SearchEditEventOccured.
        /// </summary>
        private bool _isSearchEnable;

        public event Action InviteClicked = () => { };
        public event Action OthersClicked = () => { };
        public event Action SearchClicked = () => { };
        public event Action ProfileButtonClicked = () => { };
        public event Action AddFriendButtonClicked = () => { };
        public event Action AcceptFriendshipButtonClicked = () => { };

        public NewFriendsCenterAddFriendsView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IUserAvatarViewModelFactory avatarViewModelFactory, IUserAvatarViewFactory avatarViewFactory,
            AbstractTouchTranslator translator) : base(rootNode, contentManager)
        {
            _stateInvite = _rootNode.FindByIdAndVerify<ControlNode>("state_invite");
            _inviteTitle = _rootNode.FindByIdAndVerify<ControlNode>("invite_title");
            _earnCredits = _rootNode.FindByIdAndVerify<BitmapTextNode>("earn_credits_lbl");
            _creditsFriendsAmount = _rootNode.FindByIdAndVerify<BitmapTextNode>("credits_friends_amount");
            _creditsLevelAmount = _rootNode.FindByIdAndVerify<BitmapTextNode>("credits_lvl_amount");
            _creditsDesc = _rootNode.FindByIdAndVerify<ControlNode>("credits_desc");
            _searchResultStates = _rootNode.FindByIdAndVerify<ControlNode>("result_states");
            _searchEdit = _rootNode.FindByIdAndVerify<TextLineEditorNode>("editor_node");
            _userName = _rootNode.FindByIdAndVerify<TextBlockRendererNode>("txt_name");
            CopyIdPlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("copy_id_ph");
            _levelIcon = _rootNode.FindByIdAndVerify<ControlNode>("level_icon");
            _socialIcon = _rootNode.FindByIdAndVerify<ControlNode>("social_icon");
            _levelText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_level");

            AbstractButtonNode inviteButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("invite_btn");
            AbstractButtonNode othersButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("other_btn");
            _searchButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("go_search_btn");
            AbstractButtonNode userInfoButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_profile");
            AbstractButtonNode acceptFriendshipButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("accept_btn");
            _addFriendButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_add_friend");
            _avatarViewModelFactory = avatarViewModelFactory;
            var frameNode = _rootNode.FindByIdAndVerify<ContainerNode>("frame_placeholder");
            // The avatar is sized to the placeholder's bounds before being parented to it.
            _avatarView = avatarViewFactory.Create(frameNode.BoundingRect.Size());
            frameNode.AddChild(_avatarView);

            inviteButton.Clicked += () => { InviteClicked(); };
            othersButton.Clicked += () => { OthersClicked(); };
            _searchButton.Clicked += () => { SearchClicked(); };
            userInfoButton.Clicked += () => { ProfileButtonClicked(); };
            _addFriendButton.Clicked += () => { AddFriendButtonClicked(); };
            acceptFriendshipButton.Clicked += () => { AcceptFriendshipButtonClicked(); };
            _searchEdit.EventOccured += SearchEditEventOccured;

            _searchTabHideInputBehavior = new HideInputBehavior<VisualLineCursor, GlyphLineProvider>(translator,
                _searchEdit);

            CopyInviteLinkComponent = new BsnCopyInviteLinkAnimationComponent(rootNode);

            _levelIcon.ToState("show");
            // Search starts disabled, and TextChanged is subscribed only afterwards. Search
            // therefore stays off until the editor text first changes to something non-blank.
            ChangeSearchState(false);
            _searchEdit.EditableText.TextChanged += SearchTextChanged;
            _searchEdit.SoftInputType = SoftInputType.Search;
            NavigationComponent = new NewFriendsCenterPopupNavigationComponent(rootNode, HandleCloseButton);
        }

        public ControlNode CopyIdPlaceholder { get; }
        public IBsnCopyInviteLinkAnimationComponent CopyInviteLinkComponent { get; }
        public INewFriendsCenterPopupNavigationComponent NavigationComponent { get; }

        public void ShowInviteButton()
        {
            _stateInvite.ToState("facebook");
        }

        public void ShowInviteAndOthersButtons()
        {
            _stateInvite.ToState("both");
        }

        public void SetUserNotFound()
        {
            _searchResultStates.ToState("not_found");
        }

        public void SetUserFoundHimself()
        {
            _searchResultStates.ToState("found_self");
        }

        /// <summary>
        /// Picks a layout in priority order: an existing friend wins, then a sent invitation, then
        /// a pending one, and otherwise the plain found layout. For example, a non-friend with
        /// Invitation Sent gets "found" with the add button in "sent". The avatar, name and level
        /// are always refreshed first.
        /// </summary>
        public void SetUserFound(FriendsCenterUserModel model, bool withSocialIcon)
        {
            UserProfileModel userModel = model.Profile;

            _avatarView.ViewModel =
                _avatarViewModelFactory.Create(userModel.Avatar, model.FrameId);
            _userName.SetTextInToBounds(userModel.UserName);
            _levelText.SetText(model.Level.ToString());
            // When withSocialIcon is false, the social icon is left in whatever state it already
            // had.
            if (withSocialIcon)
            {
                _socialIcon.ToState(model.Relations.IsFacebookFriend ? "show" : "hide");
            }

            if (model.Relations.IsFriend)
            {
                SetFriendLayout();
            }
            else if (model.Invitation == FriendsCenterInvitationStatus.Sent)
            {
                SetInvitationSentLayout();
            }
            else if (model.Invitation == FriendsCenterInvitationStatus.Pending)
            {
                SetPendingInvitationLayout();
            }
            else if (!model.Relations.IsFriend)
            {
                SetUserFound();
            }
            else
            {
                SetUserNotFound();
            }
        }

        public string GetSearchTabText()
        {
            return _searchEdit.EditableText.Text;
        }

        public void SetCreditsAmountOnInviteTab(InviteRewardInfo rewardInfo)
        {
            _inviteTitle.ToState("title");
            // Only the credit amount is comma-separated. The friend count and level use plain
            // ToString.
            _earnCredits.SetText(rewardInfo.CreditsAmount.ToCommaSeparatedString());
            _creditsDesc.ToState("description");
            _creditsFriendsAmount.SetText(rewardInfo.MaxFriends.ToString());
            _creditsLevelAmount.SetText(rewardInfo.ApplicableLevel.ToString());
        }

        public void ShowGuestLayout()
        {
            _stateInvite.ToState("other");
        }

        public void ShowWebLayout()
        {
            _stateInvite.ToState("other_with_title");
        }

        public void SetNoneFriendLayout()
        {
            SetUserFound();
        }

        public void SetPendingInvitationLayout()
        {
            _searchResultStates.ToState("found_requested");
        }

        /// <summary>
        /// This builds on the found layout and then overrides the add button. The order matters
        /// because SetUserFound puts the button in "up".
        /// </summary>
        public void SetInvitationSentLayout()
        {
            SetUserFound();
            _addFriendButton.ToState("sent");
        }

        public void SetFriendLayout()
        {
            _searchResultStates.ToState("friend");
        }

        public void SetIdSearch(string id)
        {
            _searchEdit.EditableText.Text = id;
            // Places the cursor after the last character of the inserted id.
            _searchEdit.TextCursor.SetCursorPosition(id.Length);
        }

        protected override void OnDispose()
        {
            // Releases the hide-input behaviour and detaches the editor event handler before base
            // disposal.
            _searchTabHideInputBehavior.DisposeIfNotNull();
            _searchEdit.EventOccured -= SearchEditEventOccured;
            base.OnDispose();
        }

        private void SetUserFound()
        {
            _searchResultStates.ToState("found");
            _addFriendButton.ToState("up");
        }

        /// <summary>
        /// Blank or whitespace-only text disables search. Only a stale "not_found" or "found_self"
        /// result is reset to "init", so a shown user stays visible. For example, text "  "
        /// disables search and keeps a "found" result.
        /// </summary>
        private void SearchTextChanged(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                if (_searchResultStates.InState("not_found") || _searchResultStates.InState("found_self"))
                {
                    _searchResultStates.ToState("init");
                }

                ChangeSearchState(false);
            }
            else
            {
                ChangeSearchState(true);
            }
        }

        private void ChangeSearchState(bool isSearchEnable)
        {
            _isSearchEnable = isSearchEnable;
            _searchButton.ToState(_isSearchEnable ? "up" : "disabled");
        }

        /// <summary>
        /// Nothing happens while search is disabled. Otherwise, only an accepted soft-input event
        /// is treated as a search and raises the same SearchClicked event as the button.
        /// </summary>
        private void SearchEditEventOccured(WidgetNode a, Event @event)
        {
            if (!_isSearchEnable)
            {
                return;
            }

            if(@event is SoftInputEvent softInputEvent && softInputEvent.State == SoftInputState.Accepted)
            {
                SearchClicked();
            }
        }
    }
}
