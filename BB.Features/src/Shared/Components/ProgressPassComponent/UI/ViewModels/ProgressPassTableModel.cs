using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Utils;
using Monosyne.MVC;

namespace BB.Features.Shared.Components.ProgressPassComponent.UI.ViewModels
{
    internal class ProgressPassTableModel : AbstractTableModel
    {
        /// <summary>
        /// Tags passed with data-change notifications to tell a plain setup from a progression
        /// animation.
        /// </summary>
        public const int SetupViewTag = 0;
        public const int ProgressionTag = 1;

        public ProgressPassTableModel(ProgressPassMilestone[] progressPassMilestoneViewModels)
        {
            Items = progressPassMilestoneViewModels;
        }

        public ProgressPassMilestone[] Items { get; }

        /// <summary>
        /// All milestones lie in one row, one column each, so every index uses row 0.
        /// </summary>
        public override int RowsCount => 1;
        public override int ColumnsCount => Items.Length;

        public override object Data(Index index)
        {
            return GetViewModel(index);
        }

        public ProgressPassMilestone GetViewModel(Index index)
        {
            return Items[index.Column];
        }

        public Index GetActiveIndex()
        {
            // Column of the single Active milestone; IndexOf returns the position of the first
            // match.
            return this.Index(0, Items.IndexOf(vm => vm.State == ProgressPassMilestoneState.Active));
        }

        public Index GetLastCompletedIndex()
        {
            // Assumes completed milestones sit directly before the active one, so the column is
            // the active column minus one; with none active the last column is used, and the
            // column never goes below the first one.
            var activeColumn = Items.IndexOf(vm => vm.State == ProgressPassMilestoneState.Active);
            var column = activeColumn < 0 ? Items.Length - 1 : activeColumn - 1;
            return this.Index(0, System.Math.Max(column, 0));
        }

        public Index GetIndex(ProgressPassMilestone viewModel)
        {
            return this.Index(0, Items.IndexOf(viewModel, null));
        }

        public void RunProgressionAnimation(Index index)
        {
            // Notifies only the one cell, tagged so the view runs its progression animation
            // instead of a plain refresh.
            OnDataChanged(index, index, ProgressionTag);
        }
    }
}
