/*
 * Update-check result that also serves as a source of quests and features. Each explicit interface
 * implementation yields its own list, and an absent list or module block enumerates as empty
 * rather than null.
 */
using Core.Http;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.User.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Communication.City.Model
{
    public class CheckUpdateCityResponse : IDataEnumerator<QuestDto>, IDataEnumerator<FeatureDto>
    {
        public CityModuleDto city_modules;
        public FeatureDto[] features;

        /// <summary>
        /// Both city_modules and blitz_quests may be null; either one falls through to an empty
        /// sequence.
        /// </summary>
        IEnumerable<QuestDto> IDataEnumerator<QuestDto>.Enumerate() => city_modules?.blitz_quests ?? Enumerable.Empty<QuestDto>();

        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate() => features ?? Enumerable.Empty<FeatureDto>();
    }
}
