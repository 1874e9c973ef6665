using BB.Assets;
using BB.Features.Passport.Popups.Daubers.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Passport.Popups.Daubers.Views
{
    /// <summary>
    /// A cell of the passport's dauber list, bound to one dauber.
    /// </summary>
    public interface ICustomDauberTemplateView : IContentView, IDataView<CustomDauberViewModel>, IScrollItem
    {
    }
}
