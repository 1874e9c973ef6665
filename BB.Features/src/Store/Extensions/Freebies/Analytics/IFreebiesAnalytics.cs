/*
 * Reports a click on the freebie collect action, tagged with the store tab.
 */
using BB.Features.Store.Models;
using BB.Features.Store.Impression;

namespace BB.Features.Store.Extensions.Freebies.Analytics
{
    internal interface IFreebiesAnalytics
    {
        void ReportCollectClicked(StoreTab storeTab);
    }
}
