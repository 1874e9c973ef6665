/*
 * Extends the meta event widget view with one extra string setter,
 * SetRedDotNotificationMarketValue.
 */
using ContentSystem.Scenes;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views
{
    public interface ICraftMetaEventWidgetView : IMetaEventWidgetView
    {
        void SetRedDotNotificationMarketValue(string value);
    }
}
