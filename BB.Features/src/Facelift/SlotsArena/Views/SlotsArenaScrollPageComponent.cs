/*
 * Configures the scrolling table inside the arena's slide container. It sets up a page of two rows
 * by three columns, sizes each cell from the container's bounds, creates postcard templates
 * through the view factory and adds a bounceable scroll behavior. SetTableViewModels replaces the
 * table model with one holding all postcard view models, and GetVisibleViews returns the templates
 * currently shown.
 */
using System.Collections.Generic;
using BB.Features.Facelift.SlotsArena.Common;
using BB.Features.Facelift.SlotsArena.Common.Models;
using BB.Features.Infra;
using BB.Features.Inventory;
using BB.UI.ModelView;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Base;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Facelift.SlotsArena.Views
{
    [UsedImplicitly]
    public class SlotsArenaScrollPageComponent : TableViewBase, ISlotsArenaScrollPageComponent
    {
        private const int RowsAmount = 2;
        private const int ColumnsAmount = 3;

        public SlotsArenaScrollPageComponent(
            ISlotsArenaViewFactory slotsArenaViewFactory,
            ContainerNode slotSlideContainer,
            IHierarchicContentManager contentManager)
            : base(slotSlideContainer, contentManager)
        {
            // The binding pairs the postcard view model with the template view and passes 2 × 3 =
            // 6 together with the factory method, matching one page of cells.
            var dataBinding = new TableNodeBindingBuilder()
                .Add<SlotsArenaPostcardViewModel, SlotsArenaPostcardTemplateView>(slotsArenaViewFactory.CreatePostcardTemplateView, RowsAmount * ColumnsAmount)
                .Build();

            // Each cell takes a third of the container's width and half its height, so a 1200 by
            // 800 container gives 400 by 400 cells.
            var width = slotSlideContainer.BoundingRect.Width / ColumnsAmount;
            var height = slotSlideContainer.BoundingRect.Height / RowsAmount;

            InitializeTableNode(slotSlideContainer, dataBinding, ResizeMode.None, ResizeMode.Item, height, width);
            TableNode.SetPadding(0, 250, 0, 250);

            var scrollBehavior = new Monosyne.Scene.BounceableScrollBehavior(slotSlideContainer.Game.FramePulse)
            {
                Sensitivity = 0.5f,
            };
            TableNode.ScrollBehaviour = scrollBehavior;
            TableNode.WheelSensitivity = 5f;
        }

        public void SetTableViewModels(SlotsArenaPostcardViewModel[] slotPostcardViewModels)
        {
            TableModel = CreateTableModel(slotPostcardViewModels);
        }

        public IReadOnlyList<SlotsArenaPostcardTemplateView> GetVisibleViews()
        {
            return TableNode.GetVisibleViews<SlotsArenaPostcardTemplateView>();
        }

        private static TableModel<SlotsArenaPostcardViewModel> CreateTableModel(SlotsArenaPostcardViewModel[] slotPostcardViewModels)
        {
            // The row count is fixed at two, so the number of columns grows with the number of
            // view models and the table extends across rather than down.
            var totalColumns = TableParameters.CalculateColumnsCeiling(slotPostcardViewModels.Length, RowsAmount);

            return new TableModel<SlotsArenaPostcardViewModel>(RowsAmount, totalColumns, slotPostcardViewModels);
        }
    }
}
