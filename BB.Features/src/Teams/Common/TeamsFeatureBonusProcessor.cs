/*
 * Claims bonuses of the Teams type while both the teams feature flag and its bonus-handling flag
 * are on, counting each processed bonus as one gift.
 */
using System;
using BB.Features.Bonuses.Dto;
using BB.Features.Bonuses.Processing;
using BB.Features.GiftCenter.Icon;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Teams.Common
{
	public class TeamsFeatureBonusProcessor : IFeatureBonusProcessor, IFeatureBonusInfoProvider
	{
		private readonly ITeamsSettings _teamsSettings;
		private readonly IGiftsCounterService _giftsCounterService;

		public TeamsFeatureBonusProcessor(ITeamsSettings teamsSettings, IGiftsCounterService giftsCounterService)
		{
			_teamsSettings = teamsSettings;
			_giftsCounterService = giftsCounterService;
		}

		public bool IsSuitable(BonusMessagingDto bonus)
		{
			return bonus.bonusTypeId.In(GetSupportedTypes());
		}

		public void Process(BonusMessagingDto bonus)
		{
			// The bonus content is not read; each call adds exactly one to the gift counter.
			_giftsCounterService.AddBonuses(1);
		}

		public BonusType[] GetSupportedTypes()
		{
			// With either flag off the list is empty, so IsSuitable matches no bonus at all.
			if (!_teamsSettings.IsFeatureActive || !_teamsSettings.IsBonusHandlingEnabled)
			{
				return Array.Empty<BonusType>();
			}

			return new[] { BonusType.Teams };
		}
	}
}
