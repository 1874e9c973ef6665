/*
 * Turns daily wheel DTOs into client models and validates them along the way. ConvertWheelDtos
 * first requires exactly one inner and one outer wheel, then converts each configuration. A wedge
 * list that is empty or has an unsupported type becomes an empty wedge array, and any wheel left
 * without wedges makes the whole result empty. A failed check returns a WheelsModel built from an
 * empty array, whose HasWheels is false. ConvertSpinResults maps won wedges one to one without
 * validation. Rewards on both paths go through RewardDataConverter.ToModel.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Dto;
using BB.Features.Rewards.Converters;
using BB.Features.Models.Rewards;
using BB.Logging;
using BB.Utils;
using XLog;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models {
	
	internal class DailyWheelConverter : IDailyWheelConverter {
		
		private static readonly Logger Log = BlitzyFortuneFeature.GetLogger(nameof(DailyWheelConverter));
		
		public WheelsModel ConvertWheelDtos(IReadOnlyCollection<WheelDto> wheels) {
			// A null or empty collection, or anything other than one Inner plus one Outer wheel,
			// returns an empty model. For example, two Outer wheels and one Inner wheel fail here.
			if (!ValidateWheels(wheels)) {
				return new WheelsModel(Core.Utils.Array<WheelModel>.Empty);
			}
			
			WheelModel[] wheelModels = wheels.SelectArray(
				w => new WheelModel(
					ConvertWheelConfigurationDto(w.wheelConfiguration), 
					ConvertWheelStateDto(w.wheelState)
				)
			);
			
			// A wheel whose wedges were rejected by ValidateWedges holds a zero-length wedge
			// array. So one bad wedge on either wheel drops both wheels.
			if (!ValidateWheelModels(wheelModels)) {
				return new WheelsModel(Core.Utils.Array<WheelModel>.Empty);
			}
			
			return new WheelsModel(wheelModels);
		}
		
		public SpinResultModel ConvertSpinResults(DailyWheelSpinResponse response) {
			// Won wedges are copied in server order, and unlike the wheel path nothing is
			// validated here.
			var spinResult = new SpinResultModel(
				response.spinResult.wonWedges.SelectArray(w => new WonWedgeModel(
					w.wheelType, w.wedgeNumber, ConvertPromisedRewardDto(w.promisedReward)
				))
			);
			
			return spinResult;
		}
		
		private static bool ValidateWheels(IReadOnlyCollection<WheelDto> wheels) {
			if (wheels.IsNullOrEmpty()) {
				return false;
			}
			// A wheel whose type is neither Inner nor Outer is counted by neither, so it alone
			// does not fail the check.
			int innerCount = wheels.Count(w => w.wheelConfiguration.type == WheelType.Inner);
			int outerCount = wheels.Count(w => w.wheelConfiguration.type == WheelType.Outer);
			if (innerCount == 1 && outerCount == 1) {
				return true;
			}
			Log.Error(
				LogCategory.ClientServerContracts, 
				$"Invalid wheels collection received. Details: outer wheels count - {outerCount}, inner wheels count - {innerCount}."
			);
			return false;
		}
		
		private static bool ValidateWheelModels(WheelModel[] wheels) {
			// Wedge arrays are empty only when ValidateWedges rejected that wheel's wedge list.
			return wheels.All(w => w.WheelConfiguration.Wedges.Length > 0);
		}
		
		private static WheelConfigurationModel ConvertWheelConfigurationDto(WheelConfigurationDto configuration) {
			return new WheelConfigurationModel(
				configuration.type, 
				ConvertWedgeDtos(configuration.wedges),
				configuration.hash
			);
		}
		
		private static WheelStateModel ConvertWheelStateDto(WheelStateDto wheelState) {
			// The state DTO carries no data, so the argument is not read and a fresh empty model
			// is returned.
			return new WheelStateModel();
		}
		
		private static WedgeModel[] ConvertWedgeDtos(IReadOnlyCollection<WedgeDto> wedges) {
			// A rejected list yields an empty array rather than null, and ValidateWheelModels
			// later treats that as an invalid wheel.
			if (!ValidateWedges(wedges)) {
				return Core.Utils.Array<WedgeModel>.Empty;
			}
			
			return wedges.SelectArray(
				w => new WedgeModel(w.number, w.wedgeType, ConvertPromisedRewardDto(w.promisedReward))
			);
		}
		
		private static bool ValidateWedges(IReadOnlyCollection<WedgeDto> wedges) {
			if (wedges.IsNullOrEmpty()) {
				return false;
			}
			
			// Only Regular, Black and White are accepted. The same predicate runs again below so
			// that each offending wedge gets its own error log before the list is rejected.
			bool hasUnsupportedWedgeType = wedges.Any(
				w => w.wedgeType.NotIn(WedgeType.Regular, WedgeType.Black, WedgeType.White)
			);
			if (hasUnsupportedWedgeType) {
				wedges
					.Where(w => w.wedgeType.NotIn(WedgeType.Regular, WedgeType.Black, WedgeType.White))
					.ForEach(w => Log.Error(
						LogCategory.ClientServerContracts, 
						$"Received unsupported wedge type: '{w.wedgeType}'."
					));
				return false;
			}
			return true;
		}
		
		private static PromisedReward ConvertPromisedRewardDto(PromisedRewardDto reward) {
			// Only the regular reward is converted. It is wrapped so wedges and won wedges share
			// one reward shape.
			return new PromisedReward(RewardDataConverter.ToModel(reward.regularReward));
		}
	}

	internal class PromisedReward {
		
		public RewardModel RegularReward;


		public PromisedReward(RewardModel regularReward) {
			this.RegularReward = regularReward;
		}
	}


	internal class SpinResultModel {
		
		public readonly WonWedgeModel[] WonWedges;


		public SpinResultModel(WonWedgeModel[] wonWedges) {
			WonWedges = wonWedges;
		}
	}

	internal class WedgeModel {
		
		public int OrderNumber;
		public WedgeType Type;
		public PromisedReward PromisedReward;


		public WedgeModel(int orderNumber, WedgeType type, PromisedReward reward) {
			OrderNumber = orderNumber;
			Type = type;
			this.PromisedReward = reward;
		}
	}

	internal class WheelConfigurationModel {
		
		public WheelType Type;
		
		public WedgeModel[] Wedges;
		
		public string Hash;
		
		
		public WheelConfigurationModel(WheelType type, WedgeModel[] wedges, string hash) {
			Type = type;
			Wedges = wedges;
			Hash = hash;
		}
	}

	internal class WheelModel {
		
		public WheelConfigurationModel WheelConfiguration;
		public WheelStateModel WheelState;


		public WheelModel(WheelConfigurationModel configuration, WheelStateModel state) {
			WheelConfiguration = configuration;
			WheelState = state;
		}
	}
	
	internal class WheelsModel {
		
		public WheelModel OuterWheel;
		public WheelModel InnerWheel;


		/// <summary>
		/// False when either wheel is missing, as happens for models built from an empty array
		/// after a failed validation.
		/// </summary>
		public bool HasWheels => OuterWheel != null && InnerWheel != null;
		
		
		public WheelsModel(WheelModel[] wheels) {
			// If several wheels share a type, the first one is taken. The converter has already
			// checked that each type appears exactly once.
			OuterWheel = wheels.FirstOrDefault(w => w.WheelConfiguration.Type == WheelType.Outer);
			InnerWheel = wheels.FirstOrDefault(w => w.WheelConfiguration.Type == WheelType.Inner);
		}
	}

	internal class WheelStateModel {
	}
	
	internal class WonWedgeModel {
		
		public WheelType WheelType;
		public int WedgeNumber;
		public PromisedReward PromisedReward;
		
		
		public WonWedgeModel(WheelType wheelType, int wedgeNumber, PromisedReward promisedReward) {
			this.WheelType = wheelType;
			this.WedgeNumber = wedgeNumber;
			this.PromisedReward = promisedReward;
		}
	}
}
