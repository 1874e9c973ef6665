/*
 * Shows the item pages one at a time in a fixed grid without scrolling: each page model in turn
 * becomes the table model, and the left and right buttons step the page index. Item cells come
 * from an object pool sized to one page's grid and are bound to data through the injected binder.
 * A page change hides both buttons and optionally plays the hide animation on the visible cells.
 * It then swaps the table model and label, plays the show animation and restores the buttons for
 * the new index. Paging reads the list model stored by SetItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Joker.Views.Items.Data;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Joker.Views.Items
{
    internal class JokerItemsTableView : TableViewBase, IJokerItemsTableView
    {
        private readonly ButtonNode _buttonLeft;
        private readonly ButtonNode _buttonRight;
        private readonly AbstractTextRendererNode _labelText;
        private readonly IControlComponentHolder _labelControl;
        private readonly PooledScrollItemCache _cache;

        private int _pageIndex = 0;
        private JokerItemsListViewModel _listModel;

        public JokerItemsTableView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IJokerPathResolver pathResolver,
            IJokerItemViewBinder viewBinder, IUiFactory uiFactory)
            : base(rootNode, contentManager)
        {
            _buttonLeft = rootNode.FindById<ButtonNode>("button_left");
            _buttonRight = rootNode.FindById<ButtonNode>("button_right");
            _labelText = rootNode.FindById<AbstractTextRendererNode>("tf_page_label");
            _labelControl = rootNode.FindById<IControlComponentHolder>("label");
            _buttonLeft.Clicked += ButtonLeftOnClicked;
            _buttonRight.Clicked += ButtonRightOnClicked;

            var itemsNode = rootNode.FindById<ContainerNode>("items");
            var itemNode = rootNode.FindById("sample_item");

            var itemsBounds = itemsNode.BoundingRect.Size();
            var itemBounds = itemNode.BoundingRect.Size();

            // Grid size is the container size divided by the sample item size, rounded: a 600-wide
            // container with 190-wide items gives 3.16, so 3 items per row.
            ItemsPerRow = (int) Math.Round((itemsBounds.Width / (float) itemBounds.Width));
            ItemsPerColumn = (int) Math.Round((itemsBounds.Height / (float) itemBounds.Height));

            _cache = new PooledScrollItemCache();

            var path = pathResolver.GetItemTemplateViewPath();
            // Pool capacity equals one page's cells; for example, a 3 by 2 grid gives 6.
            var pool = new ObjectPool<IScrollItem>(() => uiFactory.Create<IJokerItemTemplateView>(path), ItemsPerRow * ItemsPerColumn);
            _cache.RegisterPool<JokerItemTemplateView>(pool);

            var dataBinding = new DataViewBinding(_cache);
            viewBinder.Bind(dataBinding);

            InitializeTableNode(itemsNode, dataBinding, ResizeMode.Zero, ResizeMode.Zero, itemBounds.Height,
                itemBounds.Width);
            
            // Scrolling is turned off; pages change only through the buttons.
            TableNode.ScrollBehaviour = null;
        }

        public int ItemsPerRow { get; }
        public int ItemsPerColumn { get; }

        public void SetItems(JokerItemsListViewModel listModel)
        {
            // A new list always starts at the first page and switches to it without animation.
            _pageIndex = 0;
            _listModel = listModel;

            SetPage(_pageIndex, false);
        }

        public void BlockControls()
        {
            HidePreviousButton();
            HideNextButton();
        }

        /// <summary>
        /// Completes when the show animation of every visible cell has finished.
        /// </summary>
        public Task ShowItemsAsync()
        {
            return Task.WhenAll(GetVisibleItemViews().Select(i => i.ShowAsync()));
        }

        public Task HideItemsAsync()
        {
            return Task.WhenAll(GetVisibleItemViews().Select(i => i.HideAsync()));
        }

        protected override void OnDispose()
        {
            _buttonLeft.Clicked -= ButtonLeftOnClicked;
            _buttonRight.Clicked -= ButtonRightOnClicked;

            _cache.Dispose();
            base.OnDispose();
        }

        private IEnumerable<IJokerItemTemplateView> GetVisibleItemViews()
        {
            // Only cells that are currently visible and are item template views take part in the
            // animations.
            return TableNode.CurrentVisibleItems.Select(i => i.ScrollItem).OfType<IJokerItemTemplateView>();
        }

        private void ShowPreviousButton()
        {
            _buttonLeft.ToState("up");
        }

        private void HidePreviousButton()
        {
            _buttonLeft.ToState("hide");
        }

        private void ShowNextButton()
        {
            _buttonRight.ToState("up");
        }

        private void HideNextButton()
        {
            _buttonRight.ToState("hide");
        }

        private void ButtonRightOnClicked()
        {
            SetPage(_pageIndex + 1);
        }

        private void ButtonLeftOnClicked()
        {
            SetPage(_pageIndex - 1);
        }

        /// <summary>
        /// Both buttons are put in the hide state for the whole switch and are restored only after
        /// the new page has been shown.
        /// </summary>
        private async void SetPage(int pageIndex, bool animate = true)
        {
            _pageIndex = pageIndex;

            BlockControls();

            if (animate)
            {
                await HideItemsAsync();
            }

            TableModel = _listModel.PageModels[_pageIndex];
            UpdatePageLabel(pageIndex);

            if (animate)
            {
                await ShowItemsAsync();
            }

            UpdateButtons(pageIndex);
        }

        private void UpdatePageLabel(int pageIndex)
        {
            var model = _listModel.PageModels[pageIndex];
            
            _labelText?.SetText(model.Label);
            // The label control's state is named after the page id; for example, page id 2 selects
            // state set_2.
            _labelControl?.ToStateSafe($"set_{model.Id}");
        }

        private void UpdateButtons(int pageIndex)
        {
            // Without a table model, neither button is restored.
            if (TableModel == null)
            {
                return;
            }
            
            // The first page hides the left button and the last page hides the right one, so with
            // a single page both stay hidden.
            if (pageIndex == 0)
            {
                HidePreviousButton();
            }
            else
            {
                ShowPreviousButton();
            }

            if (pageIndex == _listModel.PageModels.Length - 1)
            {
                HideNextButton();
            }
            else
            {
                ShowNextButton();
            }
        }
    }
}
