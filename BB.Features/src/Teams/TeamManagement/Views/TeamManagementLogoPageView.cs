/*
 * Logo page of the team management popup. It holds a horizontally scrolling table of logo cells,
 * previous and next buttons that page through it by one viewport width, and a row of category
 * buttons. The page owns single selection: it subscribes to each item's Clicked event, tracks the
 * one selected item and raises OnLogoSelected with the new id. Category presses are only reported
 * through OnCategoryClicked and get highlighted when SetupCategory is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Teams.TeamManagement.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal class TeamManagementLogoPageView : UiControl, ITeamManagementLogoPageView
    {
        private readonly TableNode _tableNode;
        private readonly ContainerNode _placeholder;
        private readonly AbstractButtonNode _previousButton;
        private readonly AbstractButtonNode _nextButton;

        private readonly FixedWindowScrollBehaviour _scrollBehaviour;

        private readonly List<AbstractButtonNode> _categoryButtons;

        private SelectTeamLogoViewModel _selectedLogo;
        private IReadOnlyCollection<SelectTeamLogoViewModel> _items;

        /// <summary>
        /// Both events start with an empty handler, so Invoke never meets a null delegate.
        /// </summary>
        public event Action<int> OnCategoryClicked = _ => { };
        public event Action<string> OnLogoSelected = _ => { };

        public TeamManagementLogoPageView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, ITeamManagementPathResolver pathResolver) : base(rootNode, contentManager)
        {
            var dataViewBinding = new TableNodeBindingBuilder()
                .Add<SelectTeamLogoViewModel, SelectTeamLogoTemplateView>(() => uiFactory.Create<ISelectTeamLogoTemplateView>(pathResolver.GetTeamLogoTemplateViewPath()), 0)
                .Build();

            _tableNode = new TableNode(rootNode.Game, dataViewBinding, 0);
            _placeholder = _rootNode.FindByIdAndVerify<ContainerNode>("logos_cont");
            // The viewport takes the size of "logos_cont" and each cell the size of "logo_cont",
            // so the layout decides how many logos fit on one page.
            _tableNode.ViewportSize = _placeholder.BoundingRect.Size();

            var logoBoundingRect = _rootNode.FindByIdAndVerify<AbstractNode>("logo_cont").BoundingRect;
            _tableNode.DefaultColumnWidth = logoBoundingRect.Width;
            _tableNode.DefaultRowHeight = logoBoundingRect.Height;

            _placeholder.AddChild(_tableNode);
            // The scroll behaviour gets the viewport width as its window size, the same step the
            // page buttons use.
            _scrollBehaviour = new FixedWindowScrollBehaviour(ScrollMode.Horizontal, _tableNode.ViewportSize.Width, _tableNode.FramePulse);
            _scrollBehaviour.ScrollFinished += OnScrollFinished;
            _tableNode.ScrollBehaviour = _scrollBehaviour;

            _previousButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("prev_btn");
            _previousButton.Clicked += OnPreviousButtonClicked;

            _nextButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("next_btn");
            _nextButton.Clicked += OnNextButtonClicked;

            _categoryButtons = _rootNode.FindByIndexFormat<AbstractButtonNode>("logo_category_{0}").ToList();
            for (var i = 0; i < _categoryButtons.Count; i++)
            {
                // The index is copied because a for loop shares one variable across iterations.
                // Without the copy, every handler would report the final count.
                var index = i;
                _categoryButtons[i].Clicked += () => OnCategoryClicked.Invoke(index);
            }
        }

        public void SetDataModel(SelectTeamLogoDataModel dataModel)
        {
            // Handlers on the previous items are removed first so that replaced items no longer
            // call back into this page.
            ClearSubscriptions();

            _items = dataModel.Items;
            foreach (var item in dataModel.Items)
            {
                item.Clicked += OnLogoClicked;
                if (item.Selected)
                {
                    _selectedLogo = item;
                }
            }

            _tableNode.DataModel = dataModel;
            // A new data model starts at the left edge, keeping the current vertical offset, and
            // the button states are refreshed for that position.
            _scrollBehaviour.UpdatePosition(new Vector2D(0, _tableNode.ContentOffset.Y));
            OnScrollFinished();
        }

        private void ClearSubscriptions()
        {
            if (_items is null)
                return;
            foreach (var item in _items)
            {
                item.Clicked -= OnLogoClicked;
            }
        }

        private void OnLogoClicked(SelectTeamLogoViewModel model)
        {
            if (_selectedLogo is not null)
            {
                // Clicking the logo that is already selected changes nothing and raises no event.
                if (_selectedLogo.LogoId == model.LogoId)
                {
                    return;
                }

                _selectedLogo.Selected = false;
            }

            model.Selected = true;
            _selectedLogo = model;
            OnLogoSelected.Invoke(model.LogoId);
        }

        public void SetupCategory(int categoryId)
        {
            for (var i = 0; i < _categoryButtons.Count; i++)
            {
                // Only the button whose index equals categoryId becomes "active", and an id
                // outside the range leaves every button "up".
                _categoryButtons[i].ToState(i == categoryId ? "active" : "up");
            }
        }

        protected override void OnDispose()
        {
            ClearSubscriptions();
            _placeholder.RemoveChild(_tableNode, ComponentRemoveMode.Destroy);

            base.OnDispose();
        }

        private void OnNextButtonClicked()
        {
            _scrollBehaviour.ScrollTo(_tableNode.ContentOffset.X + _tableNode.ViewportSize.Width);

            // Button states are computed from the offset plus one column width rather than from
            // the scroll target. Example: viewport 600, column 200, content 1000 and offset 0 give
            // 200 + 600 < 1000, so next stays enabled until OnScrollFinished checks the real
            // offset.
            var columnPosition = _tableNode.ContentOffset.X + _tableNode.DefaultColumnWidth;
            SetupScroll(CanShowNext(columnPosition), true);
        }

        private void OnPreviousButtonClicked()
        {
            _scrollBehaviour.ScrollTo(_tableNode.ContentOffset.X - _tableNode.ViewportSize.Width);

            var columnPosition = _tableNode.ContentOffset.X - _tableNode.DefaultColumnWidth;
            // Next is always enabled after moving back. Previous stays enabled while the offset
            // minus one column is still above zero.
            SetupScroll(true, CanShowPrevious(columnPosition));
        }

        private void OnScrollFinished()
        {
            var columnPosition = _tableNode.ContentOffset.X;
            SetupScroll(CanShowNext(columnPosition), CanShowPrevious(columnPosition));
        }

        private void SetupScroll(bool isNextActive, bool isPreviousActive)
        {
            SetUpState(_nextButton, isNextActive);
            SetUpState(_previousButton, isPreviousActive);
        }

        private bool CanShowNext(float columnPosition)
        {
            // Next is available while the viewport's right edge falls short of the content width.
            return columnPosition + _tableNode.ViewportSize.Width < _tableNode.ContentSize.Width;
        }

        private bool CanShowPrevious(float columnPosition)
        {
            return columnPosition > 0;
        }

        private static void SetUpState(IControlComponentHolder control, bool active)
        {
            control.ToState(active ? "up" : "disabled");
        }
    }
}
