/*
 * Holds the store view configuration. Setting ViewConfigModel also copies the skin asset into
 * SkinPath, and StrategyModel reads the behaviour strategy model from the current config.
 */
using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup
{
    public class StoreViewConfigProvider : IStoreViewConfigProvider
    {
        private StoreViewConfigModel _viewConfigModel;

        public StoreViewConfigModel ViewConfigModel
        {
            get => _viewConfigModel;
            set
            {
                _viewConfigModel = value;
                SkinPath = _viewConfigModel.StoreSkinModel.Asset;
            }
        }

        public string SkinPath { get; set; }
        public StorePopupBehaviourStrategyModel StrategyModel => _viewConfigModel.StorePopupBehaviourStrategyModel;
    }
}
