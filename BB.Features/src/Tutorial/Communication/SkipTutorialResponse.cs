/*
 * Carries the city modules returned when the tutorial is skipped and enumerates their blitz
 * quests.
 */
namespace BB.Features.Tutorial.Communication
{
    using System.Collections.Generic;
    using System.Linq;
    using BB.Features.Communication;
    using BB.Features.Communication.Authentication.Dto;
    using BB.Features.Communication.User.Dto;

    internal class SkipTutorialResponse : IDataEnumerator<QuestDto>
    {
        public CityModuleDto city_modules;

        /// <summary>
        /// Empty when city_modules is null or when it has no blitz quests, so callers never see
        /// null.
        /// </summary>
        public IEnumerable<QuestDto> Enumerate() => city_modules?.blitz_quests ?? Enumerable.Empty<QuestDto>();
    }
}
