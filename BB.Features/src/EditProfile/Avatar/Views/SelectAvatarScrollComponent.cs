/*
 * Pages through the avatar grid and tracks which cell is selected. A TableNode sized from the
 * layout's frames_cont and frame_cont nodes sits inside the placeholder. It is scrolled page by
 * page by a PaginalScrollBehavior, driven by swipes and by the previous and next buttons.
 * SetDataModel hooks every cell's click, picks up the preselected cell and sizes the paginator. A
 * click on the social-connect cell is passed on as SocialConnectClicked; any other click moves the
 * selection and raises Selected.
 */
using System;
using BB.Assets;
using BB.Features.EditProfile.Avatar.Models;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.EditProfile.Avatar.Views
{
    internal class SelectAvatarScrollComponent : ISelectAvatarScrollComponent
    {
        private readonly ContainerNode _placeholder;
        private readonly TableNode _tableNode;
        private readonly Paginator _paginator;
        
        private readonly AbstractButtonNode _previousButton;
        private readonly AbstractButtonNode _nextButton;

        public event Action Selected = () => { };
        public event Action SocialConnectClicked = () => { };

        public SelectAvatarScrollComponent(
            ContainerNode content,
            IDataViewBinding binding,
            ScreenSettings screenSettings)
        
        {
            _tableNode = new TableNode(content.Game, binding);
            
            _placeholder = content.FindById<ContainerNode>("frames_cont");
            // The visible viewport takes the placeholder's size, and every cell takes the size of
            // the frame_cont node.
            _tableNode.ViewportSize = _placeholder.BoundingRect.Size();
            var cellSize = content.FindById<AbstractNode>("frame_cont").BoundingRect;
            _tableNode.DefaultColumnWidth = cellSize.Width;
            _tableNode.DefaultRowHeight = cellSize.Height;
            
            _paginator = new Paginator();
            var scrollBehavior = new PaginalScrollBehavior(
                _tableNode.FramePulse,
                _paginator,
                new SwipeHandler(screenSettings.ResolutionHeight),
                300);
            scrollBehavior.ScrollStarted += OnScrollStarted;
            // Buttons are disabled while a scroll runs and refreshed for the new page when it ends.
            scrollBehavior.ScrollFinished += OnScrollFinished;
            _tableNode.ScrollBehaviour = scrollBehavior;
            _placeholder.AddChild(_tableNode);

            _previousButton = content.FindById<AbstractButtonNode>("prev_btn");
            // The arrow buttons page through the same scroll behavior that swipes use.
            _previousButton.Clicked += scrollBehavior.Previous;
            _nextButton = content.FindById<AbstractButtonNode>("next_btn");
            _nextButton.Clicked += scrollBehavior.Next;
        }

        public SelectAvatarViewModel SelectedAvatar { get; private set; }

        public void SetDataModel(SelectAvatarDataModel dataModel)
        {
            // A blank model stands in when no cell is preselected, so OnClicked always has a
            // previous selection to clear.
            SelectedAvatar = new SelectAvatarViewModel();

            foreach (var avatar in dataModel.Items)
            {
                avatar.Clicked += OnClicked;
                // If several cells come marked as selected, the last one wins.
                if (avatar.Selected)
                {
                    SelectedAvatar = avatar;
                }
            }
            
            _tableNode.DataModel = dataModel;
            // The paginator gets one page width and the full table width. Example: 100-wide
            // columns, 4 per page and 9 columns give 400 and 900.
            var containerWidth = _tableNode.DefaultColumnWidth * dataModel.ColumnsPerPage;
            var tableWidth = _tableNode.DefaultColumnWidth * dataModel.ColumnsCount;
            _paginator.SetParams(containerWidth, tableWidth);
            
            // Sets the arrow states for the first page without waiting for a scroll.
            OnScrollFinished();
        }

        public void Dispose()
        {
            _placeholder.RemoveChild(_tableNode);
        }

        private void OnScrollStarted()
        {
            SetUpState(_previousButton, false);
            SetUpState(_nextButton, false);
        }

        private void OnScrollFinished()
        {
            SetUpState(_nextButton, _paginator.CanShowNext);
            SetUpState(_previousButton, _paginator.CanShowPrevious);
        }

        private void OnClicked(SelectAvatarViewModel model)
        {
            // The social-connect cell never becomes the selected cell.
            if (model.SocialConnect)
            {
                SocialConnectClicked.Invoke();
                return;
            }

            // Old cell is cleared before the new one is marked, so clicking the selected cell again
            // keeps it selected.
            SelectedAvatar.Selected = false;
            model.Selected = true;
            SelectedAvatar = model;
            
            Selected.Invoke();
        }

        private static void SetUpState(IControlComponentHolder control, bool active)
        {
            // Both arrows use the "up" and "disabled" states as their on and off pair.
            control.ToState(active ? "up" : "disabled");
        }
    }
}
