/*
 * Quest check-updates reply. It yields the blitz quests from city_modules, or an empty sequence
 * when city_modules or its quest list is null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.User.Dto;

namespace BB.Features.Communication.Quests.Model
{
    public class QuestUpdatesResponse : IDataEnumerator<QuestDto>
    {
        public CityModuleDto city_modules;

        IEnumerable<QuestDto> IDataEnumerator<QuestDto>.Enumerate() =>
            city_modules != null && city_modules.blitz_quests != null ? city_modules.blitz_quests : Enumerable.Empty<QuestDto>();
    }
}
