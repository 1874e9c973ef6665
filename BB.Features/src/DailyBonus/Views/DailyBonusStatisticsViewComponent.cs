/*
 * Builds and feeds the scrollable daily bonus statistics table. The constructor measures
 * placeholder nodes in the given layout and creates a TableNode with a viewport, touch area,
 * column width, scroll bar, and a binding that maps each row model type to its template view. The
 * table is then added to "scroll_container". SetData replaces the table's model with the given
 * rows.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.DailyBonus.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.DailyBonus.Views
{
    public class DailyBonusStatisticsViewComponent : IDailyBonusStatisticsViewComponent
    {
        private readonly TableNode _tableNode;

        public DailyBonusStatisticsViewComponent(AbstractNode rootNode,
                                                 IUiFactory uiFactory, IDailyBonusPathProvider dailyBonusPathProvider)
        {       
            // The rewards table switches to its scrollable state before any size is read, so any
            // layout change from that state is in place for the measurements below.
            rootNode.FindById<IControlComponentHolder>("rewardsTable").ToState("scrollable");

            var container = rootNode.FindById<ContainerNode>("scroll_container");
            var tableLineSize = container.Size;
            // column_size is a layout node used only for its width, which becomes the default
            // column width.
            var columnSize = container.FindById<ContainerNode>("column_size").Size;
            
            // The touch area starts at the container's position and has the container's size, so
            // it covers the same region as the viewport.
            _tableNode = new TableNode(rootNode.Game)
            {
                ViewportSize = container.Size,
                TouchableArea = new Rectangle(container.BoundingRect.Position(), tableLineSize),
                DefaultRowResizeMode = ResizeMode.Expand,
                DefaultColumnResizeMode = ResizeMode.Fit,
                DefaultColumnWidth = columnSize.Width,
                VerticalBar = GetVerticalBar(rootNode),
                Binding = CreateDataViewBinding(uiFactory, dailyBonusPathProvider),
            };
            container.AddChild(_tableNode);
        }
        
        public void SetData(IReadOnlyList<DailyBonusInfoViewModel> items)
        {
            // Each call builds a new model, which replaces the previous rows rather than adding to
            // them.
            _tableNode.DataModel = new DailyBonusInfoTableModel(items);
        }

        /// <summary>
        /// Each row model type is bound to its template view, and each template has a factory that
        /// builds it from the layout path the path provider gives.
        /// </summary>
        private static DataViewBindingEx CreateDataViewBinding(IUiFactory uiFactory, IDailyBonusPathProvider pathProvider)
        {
            var binding = new DataViewBindingEx();
            binding.Bind<DailyBonusInfoViewModel, DailyBonusStatisticsTemplateView>();
            binding.Bind<DailyBonusInfoLimitedTimeViewModel, DailyBonusStatisticsLimitedTimeTemplateView>();
            binding.RegisterViewFactory(() => uiFactory.Create<DailyBonusStatisticsTemplateView>(pathProvider.StatisticsTableLinePath, true));
            binding.RegisterViewFactory(() => uiFactory.Create<DailyBonusStatisticsLimitedTimeTemplateView>(pathProvider.StatisticsTimeLimitedTableLinePath, true));
            return binding;
        }

        private static SpriteScrollBarNode GetVerticalBar(AbstractNode rootNode)
        {
            var verticalBar = rootNode.FindById<SpriteScrollBarNode>("scroll_bar");
            // One composite behavior hides and shows the scroll bar container and the table
            // shadows together.
            verticalBar.HideBehavior = new CompositeScrollBarHideBehavior(
                new VisibilityScrollBarHideBehavior(rootNode.FindById<ContainerNode>("scroll_bar_container")),
                new VisibilityScrollBarHideBehavior(rootNode.FindById<ContainerNode>("table_shadows")));
            return verticalBar;
        }
    }
}
