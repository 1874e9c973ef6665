/*
 * A grid table model of boost view models that can report its items' order as boost ids.
 */
using System.Linq;
using BB.Features.Infra;

namespace BB.Features.Store.Tabs.Boosts.Views {
    internal class BoostsBalanceTableModel : TableModel<BoostViewModel> {
        public BoostsBalanceTableModel(int rowsCount, int columnsCount, BoostViewModel[] items) : base(rowsCount, columnsCount, items) {
        }

        public int[] GetBoostsOrder() {
            // One id per item in Items order; duplicates are kept.
            return Items.Select(model => model.BoostModel.UniqueId).ToArray();
        }
    }
}
