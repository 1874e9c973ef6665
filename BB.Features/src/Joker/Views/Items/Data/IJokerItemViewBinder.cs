/*
 * Applies item bindings to a given DataViewBinding in one call.
 */
using BB.UI.ModelView;

namespace BB.Features.Joker.Views.Items.Data
{
    internal interface IJokerItemViewBinder
    {
        void Bind(DataViewBinding binding);
    }
}
