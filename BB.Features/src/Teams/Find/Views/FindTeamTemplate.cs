/*
 * Row view for one team in the search table. SetData copies a TeamInfoModel into the row's texts,
 * type and minimum-level states, logo path and action buttons, and keeps the model. Clicks from
 * the button states component and from the info button both go through OnButtonClicked. That
 * method reports this row, the action and the stored model to the observer. The position members
 * expose the row's local, relative and tooltip world positions.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.TeamManagement;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System.Collections.Generic;

namespace BB.Features.Teams.Find.Views
{
    internal class FindTeamTemplate : UiControl, IFindTeamTemplate
    {
        private readonly IReadOnlyList<AbstractNode> _layers;
        private readonly AbstractTextRendererNode _members;
        private readonly AbstractTextRendererNode _capacity;
        private readonly IControlComponentHolder _teamType;
        private readonly IControlComponentHolder _minLevel;
        private readonly AbstractTextRendererNode _minLevelText;
        private readonly AbstractTextRendererNode _teamName;
        private readonly RemoteResourceNode<RemoteResourceContentView> _logo;
        private readonly ITeamManagementPathResolver _pathResolver;
        private readonly ContainerNode _levelTooltipPlaceholder;
        private readonly TeamButtonStatesComponent _buttonComponent;
        private TeamInfoModel _model;
        private IFindTeamPopupObserver _observer;

        public FindTeamTemplate(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader, ITeamManagementPathResolver pathResolver)
            : base(rootNode, contentManager)
        {
            _pathResolver = pathResolver;
            rootNode.ExtractLayersForScrollItem(out _layers);
            _members = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("members");
            _capacity = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("capacity");
            _teamType = rootNode.FindByIdAndVerify<IControlComponentHolder>("team_type");
            _minLevel = rootNode.FindByIdAndVerify<IControlComponentHolder>("min_lvl");
            _minLevelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("min_lvl_txt");
            _teamName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_name");
            _levelTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("lvl_tooltip_ph");

            _buttonComponent = new TeamButtonStatesComponent(rootNode);
            _buttonComponent.Clicked += OnButtonClicked;

            var infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("info_btn");
            infoButton.Clicked += () => OnButtonClicked(TeamActionType.Info);

            var placeholderFrame = rootNode.FindByIdAndVerify<ContainerNode>("placeholder_frame");
            // The logo node belongs to the placeholder frame and receives a new Path on every
            // SetData.
            _logo = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            placeholderFrame.AddChild(_logo);
            placeholderFrame.AddOwnership(_logo);
        }

        public IReadOnlyList<GameComponent> Views => _layers;

        public Size ItemSize => _rootNode.BoundingRect.Size();

        /// <summary>
        /// World position of the tooltip placeholder, whereas Position below is the root's local
        /// position.
        /// </summary>
        public Vector2D TooltipPosition => _levelTooltipPlaceholder.TransformModel.WorldTransform.Position;

        public Vector2D Position => _rootNode.TransformModel.Position;

        public Vector2D GetRelativePosition(AbstractNode node)
        {
            return _rootNode.CalculateRelativePosition(node);
        }

        public void SetObserver(IFindTeamPopupObserver observer)
        {
            _observer = observer;
        }

        /// <summary>
        /// Each call overwrites the stored model, so later clicks always report the model from the
        /// latest call.
        /// </summary>
        public void SetData(TeamInfoModel model, int tag = 0)
        {
            _model = model;

            _members.SetText(_model.MembersCount.ToString());
            _capacity.SetText(_model.MembersCapacity.ToString());
            _teamName.SetText(_model.Name);
            // Any type other than Public shows the "private" state.
            _teamType.ToState(_model.Type == TeamType.Public ? "public" : "private");

            int minLvl = _model.Restrictions.MinLevelToJoin;
            // A minimum of 0 shows "any" and leaves the level text as it was. For example, 15
            // shows "lvl" with the text "15".
            if (minLvl == 0)
            {
                _minLevel.ToState("any");
            }
            else
            {
                _minLevel.ToState("lvl");
                _minLevelText.SetText(minLvl.ToString());
            }

            // The resolver maps the logo id to the path the remote node loads from.
            string path = _pathResolver.GetTeamLogoPath(_model.LogoId);
            _logo.Path = path;

            // Button setup gets the whole model, and the component's Clicked actions arrive in
            // OnButtonClicked.
            _buttonComponent.SetupButtons(_model);
        }

        /// <summary>
        /// Reports the model from the last SetData, so a click before any SetData sends null. The
        /// observer must already be set by then.
        /// </summary>
        private void OnButtonClicked(TeamActionType actionType)
        {
            _observer.OnTeamButtonClicked(this, actionType, _model);
        }
    }
}
