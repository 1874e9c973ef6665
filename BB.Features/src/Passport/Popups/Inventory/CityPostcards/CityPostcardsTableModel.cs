/*
 * Grid table of city postcards that pages its items and re-raises each postcard's click as one
 * table-level event for the controller.
 */
using System;
using System.Linq;
using BB.Features.Infra;
using BB.Features.Passport.Popups.Inventory.CityPostcards.Models;
using BB.Utils;

namespace BB.Features.Passport.Popups.Inventory.CityPostcards
{
    public class CityPostcardsTableModel : TableModel<CityPostcardViewModel>
    {
        private readonly int _itemsPerPage;

        /// <summary>
        /// Starts with an empty delegate so raising it with no subscriber does not throw.
        /// </summary>
        public event Action<ViewModelBase> CityPostcardClicked = delegate
        {
        };

        public CityPostcardsTableModel(int itemsPerPage, int rowsCount, int columnsCount,
            CityPostcardViewModel[] items) : base(rowsCount, columnsCount, items)
        {
            _itemsPerPage = itemsPerPage;

            foreach (CityPostcardViewModel item in items)
            {
                item.Clicked += vm => { CityPostcardClicked(vm); };
            }
        }

        public int GetPageNo(int cityId)
        {
            CityPostcardViewModel viewModel = Items.FirstOrDefault(vm => vm.Id == cityId);
            if (viewModel == null)
            {
                return 0;
            }

            // Zero-based page of the item's position: with 6 per page, index 7 gives 7 / 6 = 1,
            // the second page; an unknown id gives 0.
            return Items.IndexOf(viewModel) / _itemsPerPage;
        }
    }
}
