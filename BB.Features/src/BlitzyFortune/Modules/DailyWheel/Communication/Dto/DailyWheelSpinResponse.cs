/*
 * Wire-format shapes for the daily wheel. A wheel pairs a configuration (type, numbered wedges and
 * a hash) with a state, and each wedge carries a promised reward. A spin response lists the won
 * wedges, each naming its wheel type, wedge number and reward.
 */
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Dto {
	
	internal class DailyWheelSpinResponse {
		public SpinResultDto spinResult;
	}
	
	internal class PromisedRewardDto {
		public RewardDto regularReward;
	}
	
	internal class SpinResultDto {
		public WonWedgeDto[] wonWedges;
	}
	
	internal class WedgeDto {
		public int number;
		public WedgeType wedgeType;
		public PromisedRewardDto promisedReward;
	}

	internal class WheelConfigurationDto {
		public WheelType type;
		public WedgeDto[] wedges;
		public string hash;
	}
	
	internal class WheelDto {
		public WheelConfigurationDto wheelConfiguration;
		public WheelStateDto wheelState;
	}
	
	/// <summary>
	/// Has no fields, and the converter never reads it when it builds a WheelStateModel.
	/// </summary>
	internal class WheelStateDto {
	}

	internal class WonWedgeDto {
		public WheelType wheelType;
		public int wedgeNumber;
		public PromisedRewardDto promisedReward;
	}
}
