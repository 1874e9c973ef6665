/*
 * Renders the team-info popup and the view used for each member row inside it. The popup
 * constructor finds its nodes by fixed ids, adds a remote logo view and a scrolling members table
 * whose rows come from GetTemplate, and wires button clicks to public events. SetupView fills the
 * header text, state switches and buttons from a TeamInfoModel. SetupFriends replaces the table
 * data and keeps the scroll offset within range. Row clicks travel from each member template's
 * info button to the popup's OnMemberClicked event, carrying that row's current model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Resources.Remote;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Teams.TeamInfo.Models;
using BB.Features.Teams.TeamManagement;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Input;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using TableNode = Monosyne.Scene.V3.Widgets.TableNode;

namespace BB.Features.Teams.TeamInfo.Views
{

    internal class TeamInfoView : Popup<TeamNavigationModel>, ITeamInfoView,
        IDisposableOwner
    {
        /// <summary>
        /// A description with more lines than this is cut to this many lines and ends with "...";
        /// see GetDescription.
        /// </summary>
        private const int MaxRowsInDescription = 3;

        private readonly ITeamManagementPathResolver _teamManagementPathResolver;

        private readonly IControlComponentHolder _teamTypeStates;
        private readonly IControlComponentHolder _descriptionContainerStates;
        private readonly TextBlockRendererNode _description;
        private readonly AbstractTextRendererNode _teamName;
        private readonly AbstractTextRendererNode _membersCount;
        private readonly AbstractTextRendererNode _capacity;
        private readonly AbstractTextRendererNode _created;

        private readonly ContainerNode _membersContainer;

        private readonly IControlComponentHolder _minLevel;
        private readonly AbstractTextRendererNode _minLevelText;
        private readonly ContainerNode _logoPlaceholder;
        private readonly RemoteResourceNode<RemoteResourceContentView> _logoView;

        private readonly ContainerNode _levelTooltipPlaceholder;

        private readonly TeamButtonStatesComponent _buttonComponent;

        private readonly ScrollTableItemComponent _scrollTableItemComponent;
        private readonly TeamMembersTableComponent _membersTableComponent;
        private readonly TableNode _membersTable;

        private readonly ITeamInfoPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;

        /// <summary>
        /// The largest valid vertical scroll offset is the content height minus the viewport
        /// height, floored at zero. For example, content 900 with viewport 400 gives 500, and
        /// content 300 with viewport 400 gives 0.
        /// </summary>
        private int ScrollOffsetMax => Math.Max(0, _membersTable.ContentSize.Height - _membersTable.ViewportSize.Height);

        public TeamInfoView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            ITeamInfoPathResolver pathResolver,
            IRemoteResourceLoader remoteResourceLoader,
            ITeamManagementPathResolver teamManagementPathResolver
            )
            : base(rootNode, contentManager)
        {
            _teamManagementPathResolver = teamManagementPathResolver;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;

            // All lookups use the constants in the nested Ids class, so renaming a node in the
            // layout means changing the matching constant.
            ContentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>(Ids.Content);
            _teamTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(Ids.Public);
            _descriptionContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(Ids.MyTeam);
            _description = rootNode.FindByIdAndVerify<TextBlockRendererNode>(Ids.TeamDescription);
            _teamName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(Ids.TeamNameText);
            _membersCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(Ids.MembersCount);
            _capacity = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(Ids.Capacity);
            _created = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(Ids.EstablishedText);
            // The lambda reads the event each time the button is clicked, so handlers added after
            // construction are still reached.
            rootNode.FindByIdAndVerify<AbstractButtonNode>(Ids.EditButton).Clicked += () => OnEditClicked();

            _logoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>(Ids.LogoPlaceholder);
            // The logo view is created and attached here, gets its Path in SetupView, and is
            // detached again in OnDispose.
            _logoView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader);
            _logoPlaceholder.AddChild(_logoView);

            _minLevel = rootNode.FindByIdAndVerify<IControlComponentHolder>(Ids.MinLevel);
            _minLevelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(Ids.MinLevelText);
            _levelTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>(Ids.TooltipPlaceholder);

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>(Ids.CloseButton));

            _membersContainer = rootNode.FindByIdAndVerify<ContainerNode>(Ids.Table);

            var scrollBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>(Ids.ScrollBar);
            var scrollBarContainer = rootNode.FindByIdAndVerify<ContainerNode>(Ids.ScrollBarContainer);
            scrollBar.Style = ScrollBarStyle.Default;
            // The scroll bar's visibility is driven through its container node.
            scrollBar.HideBehavior = new VisibilityScrollBarHideBehavior(scrollBarContainer);

            // The table is built in code, uses the layout's scroll bar as its vertical bar, and
            // bounces on the game's frame pulse.
            _membersTable = new TableNode(Game)
            {
                VerticalBar = scrollBar,
                ScrollBehaviour = new BounceableScrollBehavior(rootNode.Game.FramePulse),
                DefaultRowResizeMode = ResizeMode.None,
                HoverPointerType = PointerType.Mouse
            };
            // Cells holding a TeamMemberModel are shown with TeamMemberTemplateView instances
            // produced by GetTemplate.
            var binding = new TableNodeBindingBuilder().Add<TeamMemberModel, TeamMemberTemplateView>(GetTemplate, 0).Build();
            _membersTable.Binding = binding;
            _membersContainer.AddChild(_membersTable);

            _buttonComponent = new TeamButtonStatesComponent(rootNode);
            // Action buttons report a TeamActionType, which OnClicked routes to the matching
            // event.
            _buttonComponent.Clicked += OnClicked;

            // Both helpers wrap the same table: one scrolls to a given row template, and the other
            // reports a template's position for tooltip placement.
            _scrollTableItemComponent = new ScrollTableItemComponent(_membersTable, rootNode);
            _membersTableComponent = new TeamMembersTableComponent(_membersContainer, _membersTable);
        }

        /// <summary>
        /// Uses the world transform rather than the local one of the level tooltip placeholder.
        /// </summary>
        public Vector2D TooltipPosition => _levelTooltipPlaceholder.TransformModel.WorldTransform.Position;

        public ContainerNode ContentPlaceholder { get; }
        public void SetupView(TeamInfoModel info)
        {
            // State names are plain strings and must match the states defined on each component in
            // the layout.
            _teamTypeStates.ToState(info.IsPrivate ? "private" : "public");
            _descriptionContainerStates.ToState(info.Role == TeamRole.Admin ? "admin" : "member");
            _description.SetText(GetDescription(info.Description));
            _teamName.SetText(info.Name);
            _logoView.Path = _teamManagementPathResolver.GetTeamLogoPath(info.LogoId);
            _membersCount.SetText(info.MembersCount.ToString());
            _capacity.SetText(info.MembersCapacity.ToString());
            // Shown as the abbreviated month name and four-digit year, formatted with the current
            // culture.
            var date = info.Created.ToString("MMM yyyy");
            _created.SetText(date);

            var minLevel = info.Restrictions.MinLevelToJoin;

            // A minimum level of 0 shows the "any" state. Any other value switches to "lvl" and
            // prints the number, so the number text is updated only in that branch.
            if (minLevel == 0)
            {
                _minLevel.ToState("any");
            }
            else
            {
                _minLevel.ToState("lvl");
                _minLevelText.SetText(minLevel.ToString());
            }

            // The button component picks the visible action buttons from the same model.
            _buttonComponent.SetupButtons(info);
        }

        public void SetupFriends(TeamMemberModel[] users)
        {
            // Each call replaces the data model, so the whole member list is rebound.
            _membersTable.DataModel = new TeamMembersDataModel(users);
            // A shorter list can leave the old offset out of range, so it is clamped to
            // 0..ScrollOffsetMax; for example, an offset of 700 with a maximum of 200 becomes 200.
            _membersTable.ContentOffset = new Vector2D(0, MathHelper.Clamp(_membersTable.ContentOffset.Y, 0, ScrollOffsetMax));
        }

        public Task ScrollToAsync(IScrollableListComponentElement template, CancellationToken token)
        {
            return _scrollTableItemComponent.ScrollToAsync(template, token);
        }

        public TeamMemberTooltipTemplatePosition GetTemplatePosition(IScrollableListComponentElement template)
        {
            return _membersTableComponent.GetTemplatePosition(template);
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action OnLeaveClicked = () => { };
        public event Action OnJoinClicked = () => { };
        public event Action OnAskToJoinClicked = () => { };
        public event Action OnEditClicked = () => { };
        public event Action OnCancelClicked = () => { };
        public event Action<ITeamMemberTemplateView, TeamMemberModel> OnMemberClicked = (a,b) => { };
        /// <summary>
        /// Input to the content placeholder stays blocked until the returned handle is disposed.
        /// Disposing sets the flag to false instead of restoring its earlier value, so with nested
        /// blocks the first dispose ends blocking.
        /// </summary>
        public IDisposable BlockEvents()
        {
            ContentPlaceholder.BlockEvents = true;
            return new DisposableSource(() => { ContentPlaceholder.BlockEvents = false; });
        }

        protected override void OnDispose()
        {
            // Removes the nodes the constructor added before base disposal runs.
            _logoPlaceholder.RemoveChild(_logoView);
            _membersContainer.RemoveChild(_membersTable);
            base.OnDispose();
        }

        private static string GetDescription(string origin)
        {
            // Splits on '\n' only. For example, a five-line text keeps its first three lines
            // joined by '\n' plus "...", while three or fewer lines are returned unchanged.
            var split = origin.Split('\n');
            if (split.Length <= MaxRowsInDescription)
            {
                return origin;
            }

            return string.Join("\n", split.Take(MaxRowsInDescription)) + "...";
        }
        private void OnClicked(TeamActionType actionType)
        {
            switch (actionType)
            {
                case TeamActionType.Cancel:
                    OnCancelClicked();
                    break;
                case TeamActionType.Ask:
                    OnAskToJoinClicked();
                    break;
                case TeamActionType.Leave:
                    OnLeaveClicked();
                    break;
                case TeamActionType.Join:
                    OnJoinClicked();
                    break;
                default:
                    // Any action type other than the four handled above throws
                    // ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(nameof(actionType), actionType, null);
            }

        }

        /// <summary>
        /// The table binding calls this whenever it needs a new row view, and each new row's click
        /// is forwarded to OnMemberClicked.
        /// </summary>
        private TeamMemberTemplateView GetTemplate()
        {
            var memberTemplate = _uiFactory.Create<TeamMemberTemplateView>(_pathResolver.GetTeamMemberTemplatePath());
            memberTemplate.Clicked += OnClicked;
            return memberTemplate;
        }

        /// <summary>
        /// Overload for member rows; it passes the clicked row view and its model on unchanged.
        /// </summary>
        private void OnClicked(TeamMemberTemplateView view, TeamMemberModel model)
        {
            OnMemberClicked(view, model);
        }

        /// <summary>
        /// Node ids looked up in the popup layout. Some constant names differ from the ids they
        /// hold; for example, Public is "team_type" and MyTeam is "description_container".
        /// </summary>
        private class Ids
        {
            public const string TooltipPlaceholder = "lvl_tooltip_ph";
            public const string CloseButton = "close_btn";
            public const string Content = "content";

            public const string Public = "team_type";
            public const string TeamDescription = "team_description_txt";

            public const string MyTeam = "description_container";

            public const string TeamNameText = "team_name_txt";

            public const string MembersCount = "members";
            public const string Capacity = "capacity";

            public const string EstablishedText = "established_txt";

            public const string MinLevel = "min_lvl";
            public const string MinLevelText = "min_lvl_txt";

            public const string Table = "table_container";
            public const string EditButton = "edit_btn";
            public const string ScrollBar = "scroll_bar";
            public const string ScrollBarContainer = "scroll_bar_container";

            public const string LogoPlaceholder = "placeholder_frame";
        }
    }

    /// <summary>
    /// Row view for one team member: it shows the name, the admin or member state and an avatar,
    /// and raises Clicked from its info button with the most recently set model.
    /// </summary>
    public class TeamMemberTemplateView : UiControl, ITeamMemberTemplateView, IDataView<TeamMemberModel>
    {
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarView _userAvatarView;
        private readonly AbstractTextRendererNode _memberName;
        private readonly IControlComponentHolder _memberStates;

        private readonly AbstractButtonNode _infoButton;

        private TeamMemberModel _model;
        public TeamMemberTemplateView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory, 
            IUserAvatarViewModelFactory avatarViewModelFactory
            ) : base(rootNode, contentManager)
        {
            _avatarViewModelFactory = avatarViewModelFactory;
            // The root node's layers are exposed as Views, the item list used by the scroll
            // components.
            rootNode.ExtractLayersForScrollItem(out var layers);
            Views = layers;
            _memberName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(Ids.Name);
            _memberStates = rootNode.FindByIdAndVerify<IControlComponentHolder>(Ids.MemberState);

            TooltipPlaceholder = rootNode.FindByIdAndVerify<ControlNode>(Ids.TooltipPlaceholder);

            var avatarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>(Ids.AvatarPlaceholder);
            // The avatar view is sized once, from the placeholder's bounding rectangle at
            // construction time.
            _userAvatarView = avatarViewFactory.Create(avatarPlaceholder.BoundingRect.Size());
            _infoButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>(Ids.InfoButton);
            // The handler reads _model at click time, not when it is wired, so a row bound again
            // reports its current member; before the first SetData it passes null.
            _infoButton.Clicked += () => Clicked(this, _model);
            avatarPlaceholder.AddChild(_userAvatarView);
        }

        public event Action<TeamMemberTemplateView, TeamMemberModel> Clicked = (a,b) => {};

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize => _rootNode.BoundingRect.Size();
        public Vector2D Position => _rootNode.TransformModel.Position;

        public ContainerNode TooltipPlaceholder { get; }

        /// <summary>
        /// Runs each time the row is bound to a member. Name, state, avatar and info button are all
        /// reset, so nothing from a previous member remains.
        /// </summary>
        public void SetData(TeamMemberModel model, int tag = 0)
        {
            _model = model;
            _memberName.SetText(model.UserName);
            _memberStates.ToState(model.IsAdmin ? "admin" : "member");
            // The avatar indicates both online status and level, using the member's own values.
            _userAvatarView.ViewModel = _avatarViewModelFactory.Create(model.Avatar,model.FrameId, new SocialIndicationViewModel(UserAvatarIndicationType.OnlineStatus |  UserAvatarIndicationType.Level, model.Level, model.Online, social: false));
            // The info button is disabled when no preview is available for this user.
            _infoButton.Disabled = !model.IsUserPreviewAvailable;
        }

        public Vector2D GetRelativePosition(AbstractNode node)
        {
            return _rootNode.CalculateRelativePosition(node);
        }

        /// <summary>
        /// Node ids looked up in each member row's layout.
        /// </summary>
        private static class Ids
        {
            public const string AvatarPlaceholder = "avatar_placeholder";
            public const string InfoButton = "info_btn";
            public const string TooltipPlaceholder = "tooltip_ph";
            public const string MemberState = "member_status";
            public const string Name = "member_name";
        }
    }
}
