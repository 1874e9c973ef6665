using BB.Assets;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views
{
    /// <summary>
    /// A card of the extended round results list, bound to one reward.
    /// </summary>
    internal interface IRoundResultExtendedTemplateView : IContentView, IDataView<RoundResultExtendedViewModel>, IScrollItem
    {
    }
}
