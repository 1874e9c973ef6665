/*
 * Deserialized reply to the quest redemption call. It exposes its rewards, chef tips and quests
 * through three explicit IDataEnumerator implementations, so each kind is pulled through its own
 * interface.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Dto;
using BB.Utils;

namespace BB.Features.Quests.Features
{
    public class QuestRedemptionResponse :
        IDataEnumerator<RewardDto>,
        IDataEnumerator<ChefExternalTipDto>,
        IDataEnumerator<QuestDto>
    {
        public ChefExternalTipDto tip;
        public ChefExternalTipDto[] tips;
        public CityModuleDto city_modules;
        /// <summary>
        /// Starts as an empty array, so the rewards enumeration has a non-null default when the
        /// reply omits the field.
        /// </summary>
        public RewardDto[] rewards = new RewardDto[0];

        /// <summary>
        /// Quests come from city_modules.blitz_quests, and a missing city_modules or a missing list
        /// yields an empty sequence instead of null.
        /// </summary>
        IEnumerable<QuestDto> IDataEnumerator<QuestDto>.Enumerate()
        {
            IEnumerable<QuestDto> quests = city_modules?.blitz_quests;
            return quests ?? Enumerable.Empty<QuestDto>();
        }

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            return rewards;
        }

        /// <summary>
        /// The tips array is used when it has items, otherwise the single tip, and an empty
        /// sequence when both are absent. For example, an empty tips array with tip set returns
        /// that one tip.
        /// </summary>
        IEnumerable<ChefExternalTipDto> IDataEnumerator<ChefExternalTipDto>.Enumerate()
        {
            if (!tips.IsNullOrEmpty())
                return tips;

            if (tip == null)
                return Enumerable.Empty<ChefExternalTipDto>();

            return new[] { tip };
        }
    }
}
