/*
 * A content view filled from one JokerItemViewModel.
 */
using BB.Assets;
using BB.Features.Joker.Views.Items.Data;

namespace BB.Features.Joker.Views.Items
{
    interface IJokerExchangeItemView : IContentView
    {
        void SetData(JokerItemViewModel itemModel);
    }
}
