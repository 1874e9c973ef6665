/*
 * Chooses which single tooltip, if any, the mode selector shows at three moments: on start, after
 * a mode switch and at round end. Each public check computes the one chosen type and compares it
 * with the asked type, so at most one type answers true per moment. Card discount is asked before
 * piggy, so it wins when both are available.
 */
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Tooltips.TooltipsStatusProviders;
using BB.Bingo.RoomModules.CardDiscount.Common;

namespace BB.Bingo.RoomBasis.Bff.Tooltips
{
	internal class ModeSelectorTooltipProvider : IModeSelectorTooltipProvider
	{
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		private readonly ICardDiscountBffTooltipStatusProvider _cardDiscountBffTooltipProvider;
		private readonly IPiggyBffTooltipStatusProvider _piggyBffTooltipProvider;

		public ModeSelectorTooltipProvider(IBffModuleInfoProvider bffModuleInfoProvider,
		                                   ICardDiscountBffTooltipStatusProvider cardDiscountBffTooltipProvider,
		                                   IPiggyBffTooltipStatusProvider piggyBffTooltipProvider)
		{
			_bffModuleInfoProvider = bffModuleInfoProvider;
			_cardDiscountBffTooltipProvider = cardDiscountBffTooltipProvider;
			_piggyBffTooltipProvider = piggyBffTooltipProvider;
		}

		public bool IsActiveOnStart(ModeSelectorTooltipType type)
		{
			return GetOnStartTooltipType() == type;
		}

		public bool IsActiveOnModeSwitched(ModeSelectorTooltipType type, bool modeIncreased)
		{
			return GetOnModeSwitchedTooltipType(modeIncreased) == type;
		}

		public bool IsActiveOnEndRound(ModeSelectorTooltipType type)
		{
			return GetOnEndRoundTooltipType() == type;
		}

		private ModeSelectorTooltipType GetOnStartTooltipType()
		{
			// An active tutorial suppresses every on-start tooltip, but the mode-switch and
			// end-round checks ignore it.
			if (_bffModuleInfoProvider.IsTutorialInProgress)
			{
				return ModeSelectorTooltipType.None;
			}

			// For example, with both providers available on start the result is CardDiscount, so
			// IsActiveOnStart(Piggy) returns false.
			if (_cardDiscountBffTooltipProvider.IsAvailableOnStart())
			{
				return ModeSelectorTooltipType.CardDiscount;
			}

			if (_piggyBffTooltipProvider.IsAvailableOnStart())
			{
				return ModeSelectorTooltipType.Piggy;
			}

			return ModeSelectorTooltipType.None;
		}

		private ModeSelectorTooltipType GetOnModeSwitchedTooltipType(bool modeIncreased)
		{
			if (_cardDiscountBffTooltipProvider.IsAvailableOnModeSwitched(modeIncreased))
			{
				return ModeSelectorTooltipType.CardDiscount;
			}

			if (_piggyBffTooltipProvider.IsAvailableOnModeSwitched(modeIncreased))
			{
				return ModeSelectorTooltipType.Piggy;
			}

			return ModeSelectorTooltipType.None;
		}

		/// <summary>
		/// Card discount is not consulted at round end; only piggy can show here.
		/// </summary>
		private ModeSelectorTooltipType GetOnEndRoundTooltipType()
		{
			if (_piggyBffTooltipProvider.IsAvailableOnEndRound())
			{
				return ModeSelectorTooltipType.Piggy;
			}

			return ModeSelectorTooltipType.None;
		}
	}
}
