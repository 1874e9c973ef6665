/*
 * Drives the invitations list inside the request-center popup's node tree. The constructor finds
 * named child nodes, sets up the scroll bar and adds a TableNode whose rows are
 * TeamInvitationTemplateModel items. Each row's view is created on demand by the view factory, and
 * its clicks are forwarded out through this component's events. SetData and RemoveInvitation
 * change the shared data model and then switch the empty-notice and details nodes between states.
 * Scrolling and input blocking are exposed for callers that animate or lock the list.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.Views.Components;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using StateUtils = BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Teams.RequestsCenter.View
{
    using Monosyne.Scene;

    internal class TeamInvitationsComponent : ITeamInvitationsComponent, IDisposable, ITeamInvitationsTemplateViewObserver
    {
        /// <summary>
        /// Initialised with empty delegates so Invoke works even when nothing has subscribed.
        /// </summary>
        public event Action<ITeamInvitationTemplateView, TeamActionType, TeamInvitationTemplateModel> InvitationClicked = (a, b, c) => { };
        public event Action<ITeamInvitationTemplateView, TeamInvitationTemplateModel> RemoveClicked = (a, b) => { };

        /// <summary>
        /// State names passed to ToState by VerifyDataModel to show or hide the notice and the
        /// details.
        /// </summary>
        private const string EmptyResult = "none";
        private const string Invitation = "show";
        private const string NoInvitations = "no_invitations";

        private readonly TableNode _tableNode;
        private readonly ScrollTableItemComponent _scrollTableItemComponent;
        private readonly ContainerNode _tableContainer;
        private readonly ControlNode _noInvitation;
        private readonly ControlNode _invitationsDetails;

        private TeamInvitationsTableModel _dataModel;
        private readonly ITeamRequestsCenterViewFactory _teamRequestsCenterViewFactory;

        public ContainerNode LoadingContainer { get; }

        public TeamInvitationsComponent(AbstractNode rootNode, ITeamRequestsCenterViewFactory teamRequestsCenterViewFactory)
        {
            _noInvitation = rootNode.FindByIdAndVerify<ControlNode>("no_invitations_notification");
            _invitationsDetails = rootNode.FindByIdAndVerify<ControlNode>("invitations_details");
            var scrollContainer = rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");
            var scrollBar = scrollContainer.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            scrollBar.Style = ScrollBarStyle.Macro;
            scrollBar.HideBehavior = new VisibilityScrollBarHideBehavior(scrollContainer);
            LoadingContainer = rootNode.FindByIdAndVerify<ContainerNode>("requests_loading");
            _tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("table_container");
            
            // The table fills the container's bounding rect; columns stretch to fit, rows keep
            // their template size, and vertical scrolling drives the macro-style scroll bar set up
            // above.
            _tableNode = new TableNode(game: rootNode.Game)
            {
                ViewportSize = _tableContainer.BoundingRect.Size(),
                TouchableArea = _tableContainer.BoundingRect,
                DefaultColumnResizeMode = ResizeMode.StretchToFit,
                DefaultRowResizeMode = ResizeMode.KeepSize,
                VerticalBar = scrollBar,
            };
            _tableContainer.AddChild(_tableNode);
            _tableContainer.AddOwnership(_tableNode);
            _teamRequestsCenterViewFactory = teamRequestsCenterViewFactory;

            _scrollTableItemComponent = new ScrollTableItemComponent(_tableNode, rootNode);

            // Every TeamInvitationTemplateModel row is shown with a TeamInvitationTemplateView
            // produced by CreateInvitationItem.
            _tableNode.Binding = new TableNodeBindingBuilder()
                .Add<TeamInvitationTemplateModel, TeamInvitationTemplateView>(CreateInvitationItem, 1)
                .Build();
        }

        /// <summary>
        /// The same model object is kept here and given to the table, so later removals through
        /// _dataModel are what the table shows.
        /// </summary>
        public void SetData(TeamInvitationsTableModel dataModel)
        {
            _dataModel = dataModel;
            _tableNode.DataModel = dataModel;
            VerifyDataModel();
        }

        public void RemoveInvitation(
            TeamInvitationTemplateModel invitation)
        {
            // Example: removing the only remaining invitation leaves RowsCount at 0, so the
            // no-invitations notice is shown and the details are hidden.
            _dataModel?.Remove(invitation);
            VerifyDataModel();
        }

        public Task ScrollToAsync(IScrollableListComponentElement template, System.Threading.CancellationToken token)
        {
            return _scrollTableItemComponent.ScrollToAsync(template, token);
        }

        public System.IDisposable DisableScroll()
        {
            return _scrollTableItemComponent.DisableScroll();
        }

        /// <summary>
        /// BlockEvents is a single flag, so disposing any returned handle re-enables table input
        /// even if another handle is still held.
        /// </summary>
        public IDisposable BlockEvents()
        {
            _tableNode.BlockEvents = true;
            return new DisposableSource(() =>
            {
                _tableNode.BlockEvents = false;
            });
        }

        /// <summary>
        /// Observer callback that raises InvitationClicked, the same event the per-row
        /// subscriptions raise; RemoveClicked is raised only from row subscriptions.
        /// </summary>
        public void OnInvitationClicked(ITeamInvitationTemplateView template,
            TeamActionType actionType,
            TeamInvitationTemplateModel infoModel)
        {
            InvitationClicked.Invoke(template, actionType, infoModel);
        }

        /// <summary>
        /// Detaches the table from its container.
        /// </summary>
        public void Dispose()
        {
            _tableContainer.RemoveChild(_tableNode, ComponentRemoveMode.Automatically);
        }

        /// <summary>
        /// Each newly created row view is wired to forward its button and remove clicks, so
        /// subscribers see clicks from every row through this component's two events.
        /// </summary>
        private IScrollItem CreateInvitationItem()
        {
            var result = _teamRequestsCenterViewFactory.CreateTeamInvitationsTemplateView();
            result.InvitationButtonClicked += (view, actionType, invitationModel) =>
            {
                InvitationClicked.Invoke(view, actionType, invitationModel);
            };
            result.RemoveClicked += (view, invitationModel) =>
            {
                RemoveClicked.Invoke(view, invitationModel);
            };
            return result;
        }

        /// <summary>
        /// Example: with RowsCount 0, the notice goes to "no_invitations" and the details to
        /// "none"; with one or more rows, the notice goes to "none" and the details to "show".
        /// </summary>
        private void VerifyDataModel()
        {
            if (_tableNode.DataModel.RowsCount == 0)
            {
                _noInvitation.ToState(NoInvitations);
                _invitationsDetails.ToState(EmptyResult);
            }
            else
            {
                _noInvitation.ToState(EmptyResult);
                _invitationsDetails.ToState(Invitation);
            }
        }
    }
}
