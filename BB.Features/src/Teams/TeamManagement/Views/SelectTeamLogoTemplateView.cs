/*
 * One cell of the logo selection table, bound to a SelectTeamLogoViewModel. SetData makes the cell
 * the model's observer, so the model pushes the selected flag and logo id back through
 * OnSelectedChanged and OnModelChanged. A press of the frame button goes the other way, through
 * RaiseClicked. The logo itself is a remote resource node that loads whatever path it is given.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Teams.TeamManagement.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal class SelectTeamLogoTemplateView : UiControl, ISelectTeamLogoTemplateView, SelectTeamLogoViewModel.IObserver
    {
        private readonly ITeamManagementPathResolver _pathResolver;
        private readonly ContainerNode _framePlaceholder;
        private readonly AbstractButtonNode _frameButton;
        private readonly IReadOnlyList<AbstractNode> _views;

        private readonly RemoteResourceNode<RemoteResourceContentView> _logoView;
        private SelectTeamLogoViewModel _viewModel;

        public SelectTeamLogoTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, ITeamManagementPathResolver pathResolver, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            _pathResolver = pathResolver;
            _framePlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("placeholder_frame");
            _frameButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("frame_button");
            // Fills _views with the layers this item contributes to a scroll list, which the Views
            // property exposes.
            _rootNode.ExtractLayersForScrollItem(out _views);

            _frameButton.Clicked += OnClicked;
            _logoView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader);
            _framePlaceholder.AddChild(_logoView);
        }

        public IReadOnlyList<Monosyne.Components.GameComponent> Views => _views;
        /// <summary>
        /// The item size is the root node's bounding rectangle, read again on each access.
        /// </summary>
        public Size ItemSize => _rootNode.BoundingRect.Size();

        public void SetData(SelectTeamLogoViewModel viewModel, int tag = 0)
        {
            viewModel.Observer = this;
            _viewModel = viewModel;
        }

        public void OnSelectedChanged(bool selected)
        {
            // Selection is shown only through the frame button state, either "selected" or "up".
            _frameButton.ToState(selected ? "selected" : "up");
        }

        public void OnModelChanged(string logoId)
        {
            // A null or empty id resolves to an empty path.
            _logoView.Path = _pathResolver.GetTeamLogoPath(logoId);
        }

        protected override void OnDispose()
        {
            _frameButton.Clicked -= OnClicked;

            if (_logoView is not null)
            {
                // The logo node is destroyed on removal, while the frame button is only
                // unsubscribed.
                _framePlaceholder.RemoveChild(_logoView, ComponentRemoveMode.Destroy);
            }

            base.OnDispose();
        }

        private void OnClicked()
        {
            _viewModel.RaiseClicked();
        }
    }
}
