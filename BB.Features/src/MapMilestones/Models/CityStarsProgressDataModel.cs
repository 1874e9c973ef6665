/*
 * Presents a flat list of city-star entries as a table with one row, where each list item is one
 * column, so a table-driven view lays cities and separators out from left to right.
 */
using Monosyne.MVC;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.MapMilestones.Models
{
    public class CityStarsProgressDataModel : AbstractTableModel
    {
        private readonly IReadOnlyList<CityStarsViewModelBase> _viewModels;

        public CityStarsProgressDataModel(IReadOnlyList<CityStarsViewModelBase> viewModels)
        {
            _viewModels = viewModels;
        }

        /// <summary>
        /// The row count is fixed at one, and the column count follows the list length.
        /// </summary>
        public override int RowsCount => 1;
        public override int ColumnsCount => _viewModels.Count;

        public override object Data(Index index)
        {
            return _viewModels[index.Column];
        }

        /// <summary>
        /// A separator is recognised by its type, which works because every separator slot holds
        /// the same shared instance.
        /// </summary>
        public bool IsSeparator(int column)
        {
            return _viewModels[column] is CityStarsSeparatorViewModel;
        }

        public IEnumerable<MilestoneActiveCityViewModel> GetMilestoneActiveCityViewModels()
        {
            return _viewModels.OfType<MilestoneActiveCityViewModel>();
        }
    }
}
