using BB.Assets;
using BB.Features.EditProfile.Country.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.EditProfile.Country.Views
{
    /// <summary>
    /// A cell of the country choice table; it follows the state of the country model bound to it.
    /// </summary>
    internal interface ISelectCountryTemplateView : IContentView, IDataView<SelectCountryViewModel>, IScrollItem, SelectCountryViewModel.IObserver
    {
    }
}
