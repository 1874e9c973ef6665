using BB.Assets;
using BB.Features.Passport.Tabs.UserInfo.Stamps;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Passport.Tabs.UserInfo.Stamps.Views
{
    /// <summary>
    /// A cell of the passport's stamp list, bound to one stamp.
    /// </summary>
    internal interface IStampTemplateView : IContentView, IDataView<StampViewModel>, IScrollItem
    {
    }
}
