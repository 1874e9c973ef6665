/*
 * Builds the table of daily quest tiles inside a placeholder. The constructor creates a tile
 * binding and measures one sample tile to set the table's default column width and row height. It
 * then assigns the data model, from which the table fills its cells. Dispose removes every child
 * of the placeholder.
 */
using BB.Features.Infra;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.Features.QuestsV2.QuestsScreen.Views.Components;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components
{
    internal class DailyQuestsTableComponent : TableComponent<DailyQuestTilesTableModel>, IDailyQuestsTableComponent
    {
        private readonly IDailyQuestsTileBindingFactory _tileBindingFactory;

        public DailyQuestsTableComponent(ContainerNode rootNode,
            DailyQuestTilesTableModel questTilesTableModel,
            IDailyQuestsTileBindingFactory tileBindingFactory) : base(rootNode)
        {
            _tileBindingFactory = tileBindingFactory;

            InitializeTableNode(questTilesTableModel);
        }

        public void Dispose()
        {
            TablePlaceholder.RemoveAllChildren();
        }

        /// <summary>
        /// The binding is set before the data model is assigned, so the table already has a way to
        /// build tiles when the data arrives.
        /// </summary>
        private void InitializeTableNode(DailyQuestTilesTableModel dailyQuestTilesTableModel)
        {
            var tileBinding = _tileBindingFactory.CreateBinding();
            SetBinding(tileBinding);

            var tileDefaultSize = GetTileDefaultSize(tileBinding, dailyQuestTilesTableModel);

            TableNode.DefaultColumnWidth = tileDefaultSize.Width;
            TableNode.DefaultRowHeight = tileDefaultSize.Height;

            TableNode.DataModel = dailyQuestTilesTableModel;
        }

        private static Monosyne.Size GetTileDefaultSize(IDailyQuestsTileBinding binding, DailyQuestTilesTableModel dailyQuestTilesTableModel)
        {
            // Every cell takes the size of the tile built for the model at index zero, so the
            // table model needs at least one entry. The sample tile is disposed once its size has
            // been read.
            var firstTileModel = (DailyQuestTileViewModel)dailyQuestTilesTableModel.Data(Monosyne.MVC.Index.Zero);
            using (var tile = binding.CreateTile(firstTileModel.TileAssetModel))
            {
                return tile.ItemSize;
            }
        }
    }
}
