/*
 * Holds the store's skin path and view config, both settable, plus a read-only behaviour strategy
 * model.
 */
using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup
{
    public interface IStoreViewConfigProvider
    {
        string SkinPath { get; set; }
        StorePopupBehaviourStrategyModel StrategyModel { get; }
        StoreViewConfigModel ViewConfigModel { get; set; }
    }
}
