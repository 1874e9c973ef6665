/*
 * Holds one store session: tab models keyed by tab type, an optional preloader feature, the
 * player's tier info and the status boost. Ribbon state for every tab is computed once in the
 * constructor. Callers look up tabs through TryGetValidTabModel, which hides tabs that failed
 * conversion.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Store.Models
{
    internal class StoreModel
    {
        public StoreModel(string sessionUuid, 
            IReadOnlyCollection<StoreTabModel> tabModels, 
            FeatureModel preloaderFeature, 
            PrsInfoModel prsInfo,
            StatusBoostModel statusBoost)
        {
            // ToDictionary throws ArgumentException if two tile lines carry the same tab type.
            _tabModels = tabModels.ToDictionary(x => x.Type, x => x);
            SessionUuid = sessionUuid;
            PreloaderFeature = preloaderFeature;
            PrsInfo = prsInfo;
            StatusBoost = statusBoost;
            // Maps each tab to (show ribbon, indication type). An invalid tab carries
            // IndicationsModel.Empty and so gives (false, empty string).
            TabBarButtonRibbons = _tabModels.Values.ToDictionary(
                x => x.Type,
                x => new KeyValuePair<bool, string>(x.IndicationsModel.ShowTabRibbon, x.IndicationsModel.IndicationType));
        }

        public bool HasPreloader => PreloaderFeature != null;
        
        /// <summary>
        /// Returns false both for a tab missing from the store and for a tab built as invalid. In
        /// the invalid case the out parameter still holds that invalid model, not null.
        /// </summary>
        public bool TryGetValidTabModel(StoreTab tab, out StoreTabModel storeTabModel)
        {
            _tabModels.TryGetValue(tab, out storeTabModel);
            return storeTabModel != null && storeTabModel.IsValid;
        }
        
        public Dictionary<StoreTab, ReadOnlyDictionary<string, string>> GetStoreContext()
        {
            return StoreHelper.GetStoreContext(_tabModels.Values);
        }
        
        public IEnumerable<string> GetCouponUuids()
        {
            // Yields one entry for every tab, invalid ones included, and those give string.Empty.
            return _tabModels.Values.Select(m => m.CouponUuid);
        }

        public readonly string SessionUuid;
        public readonly FeatureModel PreloaderFeature;
        public readonly PrsInfoModel PrsInfo;
        public readonly StatusBoostModel StatusBoost;
        public readonly IReadOnlyDictionary<StoreTab, KeyValuePair<bool, string>> TabBarButtonRibbons;
        
        private readonly Dictionary<StoreTab, StoreTabModel> _tabModels;
    }
}
