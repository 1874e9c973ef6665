/*
 * Turns one JokerExchangeItemModel into a JokerItemViewModel.
 */
using BB.Features.Joker.Communication;

namespace BB.Features.Joker.Views.Items.Data
{
    internal interface IJokerPageItemViewModelFactory
    {
        JokerItemViewModel Create(JokerExchangeItemModel model);
    }
}
