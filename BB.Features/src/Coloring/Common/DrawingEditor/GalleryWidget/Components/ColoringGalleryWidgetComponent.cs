/*
 * Runs the gallery side panel: a tooltip over gallery_panel, a horizontally paged table of users,
 * the player's avatar slot and a my-gallery button re-raised as MyGalleryButtonClicked. The
 * tooltip can be shown, hidden by btn_hide or temporarily deactivated. SetUsers picks the friends
 * or no_friends panel state and loads the table. The previous and next buttons change a page
 * counter and scroll the table by whole widths of the table node. While a scroll runs, both
 * buttons are disabled; the table's ScrollFinished event re-enables them and sets their states
 * from the visible columns.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Components
{
    using System;
    using System.Linq;
    using BB.Assets;
    using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Common;
    using BB.Features.Infra;
    using BB.Features.Views.Components;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Core.Utils;
    using Monosyne;
    using Monosyne.MVC;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    internal class ColoringGalleryWidgetComponent : IColoringGalleryWidgetComponent
    {
        /// <summary>
        /// Starts with an empty handler so the button lambda can raise it with no subscribers.
        /// </summary>
        public event Action MyGalleryButtonClicked = () => { };
        public event Action Shown
        {
            add { this._tooltipComponent.Shown  += value; }
            remove { this._tooltipComponent.Shown -= value; }
        }
        public event Action Hidden
        {
            add { this._tooltipComponent.Hidden += value; }
            remove { this._tooltipComponent.Hidden -= value; }
        }

        private readonly IControlComponentHolder _panelStates;
        private readonly ContainerNode _avatarPlaceholder;
        private readonly AbstractButtonNode _previousUsersButton;
        private readonly AbstractButtonNode _nextUsersButton;
        private readonly TooltipComponent _tooltipComponent;
        private readonly TableComponent<ColoringGalleryUsersTableModel> _usersTableComponent;

        /// <summary>
        /// Current page, counted in table-node widths from the start; changed only by the previous
        /// and next buttons and not clamped here.
        /// </summary>
        private int _page;

        public ColoringGalleryWidgetComponent(
            BB.UI.InputManager inputManager,
            ColoringGalleryUsersDataViewBinding coloringGalleryUsersDataViewBinding,
            ContainerNode rootNode)
        {
            _panelStates = rootNode.FindById<IControlComponentHolder>("gallery_panel_states").VerifyElementNotNull("gallery_panel_states");
            _avatarPlaceholder = rootNode.FindById<ContainerNode>("avatar_ph").VerifyElementNotNull("avatar_ph");
            _previousUsersButton = rootNode.FindById<AbstractButtonNode>("btn_previous").VerifyElementNotNull("btn_previous");
            _nextUsersButton = rootNode.FindById<AbstractButtonNode>("btn_next").VerifyElementNotNull("btn_next");
            var myGalleryButton = rootNode.FindById<AbstractButtonNode>("btn_my_gallery").VerifyElementNotNull("btn_my_gallery");
            var hideTooltipButton = rootNode.FindById<AbstractButtonNode>("btn_hide").VerifyElementNotNull("btn_hide");
            _usersTableComponent = new TableComponent<ColoringGalleryUsersTableModel>(rootNode.FindById<ContainerNode>("friends_panel").VerifyElementNotNull("friends_panel"));
            // The touch filter is false on the hide button, the next button, the users table and
            // the my-gallery button. It is also false on the previous button, unless that button
            // is disabled.
            _tooltipComponent = new TooltipComponent(
                inputManager,
                rootNode.FindById<ContainerNode>("gallery_panel").VerifyElementNotNull("gallery_panel"),
                rootNode.FindById<IControlComponentHolder>("gallery_panel").VerifyElementNotNull("gallery_panel"),
                touchPoint => !hideTooltipButton.IsInPoint(touchPoint)
                              && (!_previousUsersButton.IsInPoint(touchPoint) || _previousUsersButton.Disabled)
                              && !_nextUsersButton.IsInPoint(touchPoint)
                              && !_usersTableComponent.TableNode.IsInPoint(touchPoint)
                              && !myGalleryButton.IsInPoint(touchPoint),
                null,
                null,
                true);

            myGalleryButton.Clicked += () => MyGalleryButtonClicked();
            hideTooltipButton.Clicked += _tooltipComponent.Hide;

            _previousUsersButton.Clicked += OnPreviousButtonClick;
            _nextUsersButton.Clicked += OnNextButtonClick;
            _usersTableComponent.TableNode.ScrollToBehaviour.ScrollFinished += UsersTableOnScrollFinished;
            // ScrollBehaviour is cleared while ScrollToBehaviour stays subscribed; paging goes
            // through the ScrollTo calls made by the page buttons.
            _usersTableComponent.TableNode.ScrollBehaviour = null;

            _usersTableComponent.SetBinding(coloringGalleryUsersDataViewBinding);
        }

        public Size MyAvatarSize => _avatarPlaceholder.BoundingRect.Size();

        /// <summary>
        /// Sets the tooltip inactive and returns a handle whose Dispose sets it active again, so a
        /// caller can wrap a block in using.
        /// </summary>
        public IDisposable DeactivateTooltip()
        {
            _tooltipComponent.IsActive = false;
            return new Disposable(() => _tooltipComponent.IsActive = true);
        }

        /// <summary>
        /// An empty array only switches to no_friends and leaves the earlier table model and button
        /// states in place.
        /// </summary>
        public void SetUsers(ColoringGalleryUsersTableModel usersTable)
        {
            if (usersTable.UserViewModels.Length != 0)
            {
                _panelStates.ToState("friends");
                _usersTableComponent.TableModel = usersTable;

                UpdateTableButtonsVisibility();
            }
            else
            {
                _panelStates.ToState("no_friends");
            }
        }

        public void Show() => _tooltipComponent.Show();

        public void SetMyAvatarView(IContentView avatarView) => _avatarPlaceholder.AddChild(avatarView);

        public void Dispose()
        {
            _usersTableComponent.TableNode.ScrollToBehaviour.ScrollFinished -= UsersTableOnScrollFinished;
            _tooltipComponent.Dispose();
        }

        private void OnPreviousButtonClick()
        {
            _page--;
            ScrollToCurrentPage();
        }

        private void OnNextButtonClick()
        {
            _page++;
            ScrollToCurrentPage();
        }

        private void UsersTableOnScrollFinished()
        {
            UpdateTableButtonsAvailability();
        }

        /// <summary>
        /// The table has one row, so the visible index count equals the number of visible columns.
        /// When it matches ColumnsCount, every user fits and both page buttons go to inactive.
        /// </summary>
        private void UpdateTableButtonsVisibility()
        {
            if (_usersTableComponent.TableNode.VisibleIndexes().Count == _usersTableComponent.TableModel.ColumnsCount)
            {
                _previousUsersButton.ToState("inactive");
                _nextUsersButton.ToState("inactive");
            }
            else
            {
                UpdateTableButtonsAvailability();
            }
        }

        /// <summary>
        /// Both buttons stay disabled until ScrollFinished calls UpdateTableButtonsAvailability.
        /// Example: page 2 with a 300-wide table scrolls to x = 600.
        /// </summary>
        private void ScrollToCurrentPage()
        {
            _previousUsersButton.Disabled = true;
            _nextUsersButton.Disabled = true;
            int offset = _page * _usersTableComponent.TableNode.BoundingRect.Width;
            _usersTableComponent.TableNode.ScrollTo(new Vector2D(offset, 0));
        }

        /// <summary>
        /// Re-enables both buttons and picks their states from the first and last visible columns.
        /// With 5 users and columns 1 to 3 visible, both buttons show up. With columns 0 to 2
        /// visible, previous shows dis and next shows up. No visible cells leaves both at dis.
        /// </summary>
        private void UpdateTableButtonsAvailability()
        {
            _previousUsersButton.Disabled = false;
            _nextUsersButton.Disabled = false;

            var hasLeftShadow = false;
            var hasRightShadow = false;
            var visibleIndexes = _usersTableComponent.TableNode.VisibleIndexes();
            if (visibleIndexes.Count != 0)
            {
                hasLeftShadow = visibleIndexes.First().Index.Column > 0;
                hasRightShadow = visibleIndexes.Last().Index.Column < _usersTableComponent.TableModel.ColumnsCount - 1;
            }

            _previousUsersButton.ToState(hasLeftShadow ? "up" : "dis");
            _nextUsersButton.ToState(hasRightShadow ? "up" : "dis");
        }
    }
}
