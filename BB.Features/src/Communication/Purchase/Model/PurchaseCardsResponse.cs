/*
 * Card purchase reply with the same shape as the bundle reply. It enumerates blitz event groups
 * from city_modules and the reward list, and yields nothing when those are null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.CityEvents;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Purchase.Model
{
    public class PurchaseCardsResponse : 
        IDataEnumerator<SelectedCityEventsGroup>,
        IDataEnumerator<RewardDto>
    {
        public CityModuleDto city_modules;
        public RewardDto[] rewards;
        public IndicationConfigDto indication_config;
        
        /// <summary>
        /// This must be explicit so it can sit beside the public RewardDto Enumerate(), whose
        /// signature is the same; callers reach it only through the interface.
        /// </summary>
        IEnumerable<SelectedCityEventsGroup> IDataEnumerator<SelectedCityEventsGroup>.Enumerate()
        {
            if (city_modules?.blitz_events == null)
                yield break;

            foreach (var keyValue in city_modules.blitz_events)
            {
                // Only keys that parse as integers produce a group. For example, the key "0"
                // yields a group with index 0 set to that entry's value.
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
