/*
 * Binds album joker item view models to the shared joker item template view.
 */
using BB.Features.Joker.Views.Items;
using BB.Features.Joker.Views.Items.Data;
using BB.UI.ModelView;

namespace BB.Features.Albums.Joker.Views.Items.Data
{
    internal class JokerAlbumItemViewBinder : IJokerItemViewBinder
    {
        public void Bind(DataViewBinding binding)
        {
            binding.Bind<JokerAlbumItemViewModel, JokerItemTemplateView>();
        }
    }
}
