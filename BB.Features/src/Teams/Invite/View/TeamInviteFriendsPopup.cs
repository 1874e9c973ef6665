/*
 * Builds the invite friends popup from named nodes under its root and exposes search, scrollable
 * list and loading bar components, plus setters for counts, notifications, button and disclaimer
 * states. Cell views for the list come from the injected factory, each with this popup as its
 * observer, so a checkbox click in any cell reaches subscribers through SelectClicked. The invite
 * button raises InviteClicked. A separate template view is created only to give the list its item
 * size, and it is disposed along with the components in OnDispose.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Invite.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Content;
using Monosyne.Input;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Invite.View
{
    public class TeamInviteFriendsPopup : Popup<Unit>, ITeamInviteFriendsPopup, ITeamInviteFriendsTemplateViewObserver
    {
        /// <summary>
        /// Taken from the loaded config; the popup itself does not apply it.
        /// </summary>
        public int UserNameLength { get; }

        public ISearchComponent SearchComponent { get; }

        public IScrollableListComponent ScrollableListComponent { get; }

        public ILoadingBarComponent LoadingBarComponent { get; }
        
        /// <summary>
        /// Both events start with empty delegates so raising them with no subscriber does not
        /// throw.
        /// </summary>
        public event Action<TeamInviteFriendsTemplateModel, TeamInviteFriendsTemplateView> SelectClicked = delegate { };
        public event Action InviteClicked = delegate { };

        private readonly IControlComponentHolder _notificationsControl;
        /// <summary>
        /// Never bound to data; it exists to measure ItemSize for the list and is disposed in
        /// OnDispose.
        /// </summary>
        private readonly TeamInviteFriendsTemplateView _template;
        private readonly AbstractTextRendererNode _friendsCount;
        private readonly AbstractTextRendererNode _selectedFriendsCount;
        private readonly AbstractTextRendererNode _availableSpotCount;
        private readonly AbstractButtonNode _inviteButton;
        private readonly IControlComponentHolder _selectedLabelStates;
        private readonly IControlComponentHolder _spotsCountStates;
        private readonly IControlComponentHolder _invitationDisclaimerStates;

        public TeamInviteFriendsPopup(ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            AbstractTouchTranslator abstractTouchTranslator,
            ITeamInviteFriendsViewFactory inviteFriendsFriendsViewFactory)
            : base(rootNode, contentManager)
        {
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
            _notificationsControl = _rootNode.FindByIdAndVerify<IControlComponentHolder>("list_notification_states");
            _selectedLabelStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("selected_lbl_states");

            _friendsCount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("selected_fr_amount_txt");
            _selectedFriendsCount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_amount_txt");
            _inviteButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("find_btn");
            _availableSpotCount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("available_spot_txt");
            _spotsCountStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("spot_txt_states");
            var scrollBarContainer = _rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");
            var scrollBarNode = scrollBarContainer.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            // The bar is vertical, and its hide behaviour is handed the surrounding container
            // rather than the bar node itself.
            scrollBarNode.Style = ScrollBarStyle.Vertical;
            scrollBarNode.HideBehavior = new VisibilityScrollBarHideBehavior(scrollBarContainer);

            var searchNode = _rootNode.FindByIdAndVerify<ControlNode>("search");
            SearchComponent = new SearchComponent(searchNode, abstractTouchTranslator);
            
            // The config named "invite_friends_popup" supplies the grid size, the shadow threshold
            // and the user name length.
            var config = LoadConfig<Config>("invite_friends_popup");
            UserNameLength = config.userNameLength;
            LoadingBarComponent = new LoadingBarComponent(_rootNode.FindByIdAndVerify<ControlNode>("loading_bar"));
            
            var scrollableListConfig = new ScrollableListComponent.Config
            {
                ColumnsCount = config.columnsCount,
                RowsCount = config.rowsCount,
                ShadowVisibilityThreshold = config.shadowVisibilityThreshold,
            };
            _template = inviteFriendsFriendsViewFactory.CreateTeamInviteFriendsTemplateView();
            // One binding for the friend model: the factory lambda sets this popup as observer on
            // every view it creates. The count passed is columns times rows, so 3 columns by 4
            // rows gives 12.
            var bindings = new TableNodeBindingBuilder()
                .Add<TeamInviteFriendsTemplateModel, TeamInviteFriendsTemplateView>(() =>
                {
                    var view = inviteFriendsFriendsViewFactory.CreateTeamInviteFriendsTemplateView();
                    view.SetObserver(this);
                    return view;
                }, scrollableListConfig.ColumnsCount * scrollableListConfig.RowsCount)
                .Build();
            // The item size comes from the template built above, so the template must exist before
            // this line.
            ScrollableListComponent = new ScrollableListComponent(rootNode, scrollableListConfig, _template.ItemSize, bindings);
            
            _invitationDisclaimerStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("disclaimer");
            
            _inviteButton.Clicked += () => InviteClicked();
        }

        /// <summary>
        /// Unlike the no friends and no results states, this leaves the list shadows as they are.
        /// </summary>
        public void SetEmptyNotification()
        {
            _notificationsControl.ToState("default");
        }

        /// <summary>
        /// With nothing to list, both scroll shadows are hidden so neither shows over an empty
        /// area.
        /// </summary>
        public void SetNoFriendsNotification()
        {
            _notificationsControl.ToState("no_friends");
            ScrollableListComponent.ScrollableTableShadowComponent.SetTopShadowVisibility(false);
            ScrollableListComponent.ScrollableTableShadowComponent.SetBottomShadowVisibility(false);
        }

        public void SetNoResultsNotification()
        {
            _notificationsControl.ToState("no_results");
            ScrollableListComponent.ScrollableTableShadowComponent.SetTopShadowVisibility(false);
            ScrollableListComponent.ScrollableTableShadowComponent.SetBottomShadowVisibility(false);
        }

        /// <summary>
        /// Writes to the "team_amount_txt" node, while SetFriendsCount writes to
        /// "selected_fr_amount_txt".
        /// </summary>
        public void SetSelectedUsersCount(int count)
        {
            _selectedFriendsCount.SetText(count.ToString());
        }

        public void SetFriendsCount(int count)
        {
            _friendsCount.SetText(count.ToString());
        }

        /// <summary>
        /// The invite button is the "find_btn" node; enabling and disabling only switch its state
        /// between "up" and "disabled".
        /// </summary>
        public void EnableInviteButton()
        {
            _inviteButton.ToState("up");
        }
        public void DisableInviteButton()
        {
            _inviteButton.ToState("disabled");
        }
        
        public void ShowFriendsCountIndication()
        {
            _selectedLabelStates.ToState("visible");
        }

        public void HideFriendsCountIndication()
        {
            _selectedLabelStates.ToState("none");
        }

        public void SetAvailableSpotsCount(int count)
        {
            // Chooses the label state from the count: 1 gives "one_spot", while 0, 2 or more give
            // "spots". The number itself is set after the state.
            if (count == 1)
            {
                SetOneAvailableSpotLeft();
            }
            else
            {
                SetPluralAvailableSpotsLeft();
            }
            _availableSpotCount.SetText(count.ToString());
        }

        public void SetDisclaimerLabelVisibility(bool visible)
        {
            // false maps to the "empty" state.
            _invitationDisclaimerStates.ToState(visible ? "show" : "empty");
        }

        /// <summary>
        /// Called by each cell view through its observer and relayed unchanged to SelectClicked
        /// subscribers.
        /// </summary>
        public void OnSelectClicked(TeamInviteFriendsTemplateModel model, TeamInviteFriendsTemplateView view)
        {
            SelectClicked(model, view);
        }

        /// <summary>
        /// Disposes the search and list components and the template before the base popup.
        /// </summary>
        protected override void OnDispose()
        {
            SearchComponent.Dispose();
            ScrollableListComponent.Dispose();
            _template.Dispose();
            base.OnDispose();
        }

        private void SetOneAvailableSpotLeft()
        {
            _spotsCountStates.ToState("one_spot");
        }

        private void SetPluralAvailableSpotsLeft()
        {
            _spotsCountStates.ToState("spots");
        }

        #region Config
        
        /// <summary>
        /// Filled by LoadConfig in the constructor and not read after it.
        /// </summary>
        private sealed class Config
        {
            public int columnsCount;
            public int rowsCount;
            public float shadowVisibilityThreshold;
            public int userNameLength;
        }

        #endregion
    }
}
