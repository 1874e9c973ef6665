/*
 * Lays out pantry passes as a one-column table, with an optional benefit row placed first.
 */
using BB.Features.Infra;

// ReSharper disable once CheckNamespace
namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryPassesTooltipTableModel : TableModel<ChefPantryPassViewModel>
    {
        private readonly ChefPantryPassBenefitViewModel _pantryPassBenefit;

        public ChefPantryPassesTooltipTableModel(ChefPantryPassViewModel[] pantryPasses, ChefPantryPassBenefitViewModel pantryPassBenefit)
            : base(pantryPasses.Length + (pantryPassBenefit == null ? 0 : 1), 1, pantryPasses)
        {
            _pantryPassBenefit = pantryPassBenefit;
        }

        public override object Data(Monosyne.MVC.Index index)
        {
            var pos = GetLinearIndex(index);
            var offset = 0;

            if (_pantryPassBenefit != null)
            {
                if (pos == 0)
                {
                    return _pantryPassBenefit;
                }

                // With a benefit in row 0, pass positions shift by one, so position 1 maps to
                // Items[0].
                offset = 1;
            }

            // A position past the last row returns null rather than throwing.
            if (pos >= Items.Length + offset)
            {
                return null;
            }

            return Items[pos - offset];
        }
    }
}
