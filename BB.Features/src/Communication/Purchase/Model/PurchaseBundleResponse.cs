/*
 * Bundle purchase reply that the data-enumerator pattern reads two ways. It yields city blitz
 * event groups taken from city_modules and the granted rewards. A null city_modules, a null
 * blitz_events or a null rewards array each give an empty sequence rather than an error.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.CityEvents;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Purchase.Model
{
    public class PurchaseBundleResponse : 
        IDataEnumerator<SelectedCityEventsGroup>,
        IDataEnumerator<RewardDto>
    {
        public CityModuleDto city_modules;
        public RewardDto[] rewards;
        public IndicationConfigDto indication_config;
        
        /// <summary>
        /// This is implemented explicitly because both interfaces declare Enumerate() with the same
        /// signature, so it is reachable only through
        /// IDataEnumerator&lt;SelectedCityEventsGroup&gt;.
        /// </summary>
        IEnumerable<SelectedCityEventsGroup> IDataEnumerator<SelectedCityEventsGroup>.Enumerate()
        {
            if (city_modules?.blitz_events == null)
                yield break;

            foreach (var keyValue in city_modules.blitz_events)
            {
                // A key that does not parse as an integer is skipped quietly. For example, "2"
                // becomes one new group whose Group entry 2 holds that value.
                if (int.TryParse(keyValue.Key, out int groupIndex))
                {
                    var selectedGroup = new SelectedCityEventsGroup();
                    selectedGroup.Group[groupIndex] = keyValue.Value;

                    yield return selectedGroup;
                }
            }
        }
        
        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
