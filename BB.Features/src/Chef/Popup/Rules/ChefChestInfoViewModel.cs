/*
 * Turns a chest info model into one list row per chest level, each row holding a 1-based index and
 * a locked flag.
 */
using BB.Features.Chef.Domain.Models;
using BB.UI.ModelView;

namespace BB.Features.Chef.Popup.Rules
{
    internal class ChefChestInfoItemViewModel
    {
        public readonly int Index;
        public readonly bool Locked;

        public ChefChestInfoItemViewModel(int index, bool locked)
        {
            Index = index;
            Locked = locked;
        }
    }

    internal class ChefChestInfoViewModel : SimpleListModel<ChefChestInfoItemViewModel>
    {
        public ChefChestInfoViewModel(ChefChestInfoModel model) : base(GetDataList(model))
        {
        }

        private static ChefChestInfoItemViewModel[] GetDataList(ChefChestInfoModel model)
        {
            var result = new ChefChestInfoItemViewModel[model.MaximumLevel];

            for (int i = 0; i < model.MaximumLevel; i++)
            {
                // Levels below model.Level are unlocked. For example, with MaximumLevel 5 and
                // Level 2, rows 1 and 2 are unlocked and rows 3 to 5 are locked.
                result[i] = new ChefChestInfoItemViewModel(i + 1, i >= model.Level);
            }

            return result;
        }
    }
}
