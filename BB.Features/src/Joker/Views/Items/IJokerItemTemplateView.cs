/*
 * A scroll item template bound to a JokerItemViewModel through IDataView, with awaitable show and
 * hide steps.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Joker.Views.Items.Data;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Joker.Views.Items
{
    interface IJokerItemTemplateView : IContentView, IDataView<JokerItemViewModel>, IScrollItem
    {
        Task ShowAsync();
        Task HideAsync();
    }
}
