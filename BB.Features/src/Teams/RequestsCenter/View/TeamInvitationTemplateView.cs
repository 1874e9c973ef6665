/*
 * Displays one team invitation as a reusable row in a scrolling list. The constructor looks up the
 * row's child nodes by id, moves its layers out for scrolling and wires the team-action, info and
 * trash buttons to the two events. SetData fills texts, states and the logo from a model and may
 * be called again to reuse the row for another invitation. The click handlers pass along whichever
 * model was last given to SetData. OnDispose releases the extracted layers and the handle that
 * came with them.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Resources.Remote;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.Teams.TeamManagement;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.RequestsCenter.View
{
    internal class TeamInvitationTemplateView : UiControl, IDataView<TeamInvitationTemplateModel>, IScrollItem, ITeamInvitationTemplateView, IScrollableListComponentElement
    {
        /// <summary>
        /// Character limit passed to SetShortenedTextWithEllipsis for the destination name in
        /// SetData.
        /// </summary>
        private const int NameLength = 15;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<ITeamInvitationTemplateView, TeamActionType, TeamInvitationTemplateModel> InvitationButtonClicked = (view, type, model) => { };
        public event Action<ITeamInvitationTemplateView, TeamInvitationTemplateModel> RemoveClicked = (view, model) => { };

        /// <summary>
        /// The same extracted layer list as _views, exposed to the scrolling list through its
        /// interfaces.
        /// </summary>
        public IReadOnlyList<Monosyne.Components.GameComponent> Views { get; }

        public Size ItemSize => _rootNode.BoundingRect.Size();

        /// <summary>
        /// Taken from the world transform rather than the local one, so the tooltip anchor is
        /// correct wherever the row sits in the scrolled list.
        /// </summary>
        public Vector2D TooltipPosition => _levelTooltipPlaceholder.TransformModel.WorldTransform.Position;
        public Vector2D Position => _rootNode.TransformModel.Position;

        private readonly ControlNode _minimalLevel;
        private readonly AbstractTextRendererNode _minimalLevelText;
        private readonly AbstractTextRendererNode _teamName;
        private readonly IControlComponentHolder _teamType;
        private readonly AbstractTextRendererNode _capacity;
        private readonly AbstractTextRendererNode _membersCount;
        private readonly AbstractTextRendererNode _destinationName;
        private readonly ContainerNode _levelTooltipPlaceholder;
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly IDisposable _disposableLayers;
        private readonly TeamButtonStatesComponent _buttonComponent;
        /// <summary>
        /// Replaced on each SetData call; the button lambdas read it when clicked, not when they
        /// were wired.
        /// </summary>
        private TeamInvitationTemplateModel _model;
        private readonly RemoteResourceNode<RemoteResourceContentView> _logoView;
        private readonly AbstractButtonNode _trashButton;
        private readonly ITeamManagementPathResolver _pathResolver;

        public TeamInvitationTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader, ITeamManagementPathResolver pathResolver)
            : base(rootNode, contentManager)
        {
            _pathResolver = pathResolver;
            _minimalLevel = _rootNode.FindByIdAndVerify<ControlNode>("min_lvl");
            _minimalLevelText = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("min_lvl_txt");
            _teamName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_name");
            _teamType = _rootNode.FindByIdAndVerify<IControlComponentHolder>("team_type");
            _capacity = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("capacity");
            _membersCount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("members");
            _destinationName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("destination_name");
            _levelTooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("lvl_tooltip_ph");

            // Fills _views with the layers pulled out for the scroll item and keeps the returned
            // handle until OnDispose.
            _disposableLayers = _rootNode.ExtractLayersForScrollItem(out _views);
            Views = _views;

            // Team buttons
            _buttonComponent = new TeamButtonStatesComponent(rootNode);

            // Every button state of the team component reports through InvitationButtonClicked,
            // tagged with the action type it reports.
            _buttonComponent.Clicked += (teamActionType) => InvitationButtonClicked(this, teamActionType, _model);

            _trashButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("trash_btn");
            _trashButton.Clicked += () => RemoveClicked(this, _model);

            var infoBtn = _rootNode.FindByIdAndVerify<AbstractButtonNode>("info_btn");
            // The info button uses the same event with TeamActionType.Info instead of an event of
            // its own.
            infoBtn.Clicked += () => InvitationButtonClicked(this, TeamActionType.Info, _model);

            var logoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("placeholder_frame");

            // Logo node that loads its image through the remote loader; its Path is set in
            // SetData.
            _logoView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);

            logoPlaceholder.AddChild(_logoView);
            // The placeholder is made both parent and owner of the logo node.
            logoPlaceholder.AddOwnership(_logoView);
        }

        /// <summary>
        /// The tag argument is not used; only the model drives the row's content.
        /// </summary>
        public void SetData(TeamInvitationTemplateModel model, int tag = 0)
        {
            _model = model;
            var team = model.Team;

            // Destination name goes through the NameLength limit, while the team name is set in
            // full.
            _destinationName.SetShortenedTextWithEllipsis(model.DestinationName, NameLength);
            _teamName.SetText(team.Name);

            // Chooses the team type control state: "private" for private teams, otherwise
            // "public".
            _teamType.ToState(team.IsPrivate ? "private" : "public");

            _capacity.SetText(team.MembersCapacity.ToString());
            _membersCount.SetText(team.MembersCount.ToString());

            // A positive minimum, for example 10, shows the "lvl" state with the text "10". Zero
            // or less shows "any" and leaves the level text as it was.
            if (team.Restrictions.MinLevelToJoin > 0)
            {
                _minimalLevel.ToState("lvl");
                _minimalLevelText.SetText(team.Restrictions.MinLevelToJoin.ToString());
            }
            else
            {
                _minimalLevel.ToState("any");
            }

            _logoView.Path = _pathResolver.GetTeamLogoPath(team.LogoId);
            _buttonComponent.SetupButtons(team);

            // The trash button is disabled when the invitation's IsTeamRequested flag is set, and
            // reset to "up" otherwise, so a reused row follows its current model.
            _trashButton.ToState(model.Invitation.IsTeamRequested ? "disable" : "up");
        }

        /// <summary>
        /// Position of the given node relative to this row's root node.
        /// </summary>
        public Vector2D GetRelativePosition(AbstractNode node)
        {
            return _rootNode.CalculateRelativePosition(node);
        }

        protected override void OnDispose()
        {
            // A view still attached to a parent is removed along with its descendants. A detached
            // view is disposed directly.
            foreach (var view in _views)
            {
                if (view.HasParent())
                    view.RemoveFromParent(ComponentRemoveMode.DisposeDescendants);
                else
                    view.Dispose();
            }

            // The extraction handle is released only after the views themselves are gone.
            _disposableLayers.Dispose();

            base.OnDispose();
        }
    }
}
