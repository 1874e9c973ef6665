/*
 * Shows the list of join requests as a scrolling table. The constructor styles the scroll bar,
 * builds a table sized to its container and binds request models to row views made by the factory.
 * SetData assigns the table's data model, and each row's accept and decline clicks are passed on
 * through this component's events. Dispose takes the table out of its container and disposes its
 * descendants.
 */
using System;
using BB.Features.Teams.RequestsCenter.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Teams.RequestsCenter.View
{
    internal class TeamRequestsComponent : ITeamRequestsComponent
    {
        public event Action<TeamRequestTemplateModel, ITeamRequestTemplateView> AcceptButtonClicked = (model, view) => { };
        public event Action<TeamRequestTemplateModel> DeclineButtonClicked = (model) => { };

        private readonly TableNode _tableNode;
        private readonly IControlComponentHolder _requestsStates;
        private readonly ITeamRequestsCenterViewFactory _teamRequestsCenterViewFactory;
        private readonly ContainerNode _tableContainer;

        public TeamRequestsComponent(AbstractNode rootNode, ITeamRequestsCenterViewFactory teamRequestsCenterViewFactory)
        {
            var scrollBarContainer = rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");
            var scrollBar = scrollBarContainer.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            scrollBar.Style = ScrollBarStyle.Table;
            // The hide behavior is given the scroll bar's container, so visibility is switched on
            // the container as a whole.
            scrollBar.HideBehavior = new VisibilityScrollBarHideBehavior(scrollBarContainer);

            _tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("table_container");
            // Viewport size and touchable area both come from the container's bounds. Columns fill
            // the width and rows stretch.
            _tableNode = new TableNode(rootNode.Game)
            {
                ViewportSize = _tableContainer.BoundingRect.Size(),
                TouchableArea = _tableContainer.BoundingRect,
                DefaultColumnResizeMode = ResizeMode.Fill,
                DefaultRowResizeMode = ResizeMode.Stretch,
                VerticalBar = scrollBar
            };

            _tableContainer.AddChild(_tableNode);

            // The no-requests state is held on the node with id "no_invitations_notification".
            _requestsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("no_invitations_notification");
            LoadingContainer = rootNode.FindByIdAndVerify<ContainerNode>("requests_loading");

            _teamRequestsCenterViewFactory = teamRequestsCenterViewFactory;

            // Each TeamRequestTemplateModel row is shown by a TeamRequestTemplateView made through
            // CreateTeamRequestTemplateView.
            _tableNode.Binding = new TableNodeBindingBuilder()
                .Add<TeamRequestTemplateModel, TeamRequestTemplateView>(CreateTeamRequestTemplateView, 1)
                .Build();
        }

        public ContainerNode LoadingContainer { get; }

        public void SetData(TeamRequestsTableModel dataModel)
        {
            // Assigning the data model gives the table its rows; the views come from the binding
            // set in the constructor.
            _tableNode.DataModel = dataModel;
        }

        public void SetNoRequestsState()
        {
            _requestsStates.ToState("no_requests");
        }

        public void Dispose()
        {
            // Removes the table and disposes its descendants, including the row views it created.
            _tableContainer.RemoveChild(_tableNode, ComponentRemoveMode.DisposeDescendants);
        }

        /// <summary>
        /// Wraps each factory view so its clicks go out through this component's events; accept
        /// also passes the clicked view to the handler.
        /// </summary>
        private ITeamRequestTemplateView CreateTeamRequestTemplateView()
        {
            var view = _teamRequestsCenterViewFactory.CreateTeamRequestTemplateView();
            
            view.AcceptButtonClicked += (model) => AcceptButtonClicked(model, view);
            view.DeclineButtonClicked += (model) => DeclineButtonClicked(model);

            return view;
        }
    }
}
