/*
 * Response of the open call, which also serves as a source of reward DTOs. Enumerate chains the
 * rewards of the daily bonus, retention and fish gift parts and skips any part that is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.BlitzyFortune.Communication.Dto
{
	internal class OpenBlitzyFortuneResponse : Features.Communication.IDataEnumerator<Features.Communication.Rewards.Dto.RewardDto>
	{
		public string status;
		public string skin;
		public Modules.DailyBonus.Communication.Dto.DailyBonusDto dailyBonus;
		public Modules.Wheels.Communication.Dto.WheelDto[] suitableWheels;
		public Modules.Retention.Communication.Dto.RetentionDto retention;
		public Modules.PrsStatus.Communication.Dto.PrsDetailsDto prsDetails;
		public EliteStateDto eliteState;
		public Modules.Retention.Communication.Dto.FishGiftDto fishGift;
		
		/// <summary>
		/// The order is daily bonus, retention, fish gift, and with all three null the sequence is
		/// empty. The casts and inner Enumerate calls run immediately, while Concat defers the
		/// iteration itself. wheels, prsDetails and eliteState contribute no rewards.
		/// </summary>
		public IEnumerable<Features.Communication.Rewards.Dto.RewardDto> Enumerate()
		{
			var rewards = Enumerable.Empty<Features.Communication.Rewards.Dto.RewardDto>();

			if (dailyBonus != null)
			{
				rewards = rewards.Concat(((Features.Communication.IDataEnumerator<Features.Communication.Rewards.Dto.RewardDto>)dailyBonus).Enumerate());
			}
			
			if (retention != null)
			{
				rewards = rewards.Concat(((Features.Communication.IDataEnumerator<Features.Communication.Rewards.Dto.RewardDto>)retention).Enumerate());
			}

			if (fishGift != null)
			{
				rewards = rewards.Concat(((Features.Communication.IDataEnumerator<Features.Communication.Rewards.Dto.RewardDto>)fishGift).Enumerate());
			}

			return rewards;
		}
	}
}
