/*
 * Reports whether the card discount tooltip may show, based on the card discount widget model's
 * badge settings for the current mode.
 */
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.CardDiscount.Common;

namespace BB.Bingo.RoomBasis.Bff.Tooltips.TooltipsStatusProviders
{
	internal class CardDiscountBffTooltipStatusProvider : ICardDiscountBffTooltipStatusProvider
	{
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		private readonly ICardDiscountInfoProvider _cardDiscountInfoProvider;

		public CardDiscountBffTooltipStatusProvider(IBffModuleInfoProvider bffModuleInfoProvider,
		                                            ICardDiscountInfoProvider cardDiscountInfoProvider)
		{
			_bffModuleInfoProvider = bffModuleInfoProvider;
			_cardDiscountInfoProvider = cardDiscountInfoProvider;
		}

		public bool IsAvailableOnStart()
		{
			return IsCardDiscountTooltipAvailable();
		}

		public bool IsAvailableOnModeSwitched(bool modeIncreased)
		{
			// Only a switch to a higher mode can show it.
			return modeIncreased && IsCardDiscountTooltipAvailable();
		}

		public bool IsAvailableOnEndRound()
		{
			return false;
		}

		private bool IsCardDiscountTooltipAvailable()
		{
			// Without a widget model the badge settings can't be read, so no tooltip is shown.
			if (!_cardDiscountInfoProvider.IsWidgetModelAvailable)
			{
				return false;
			}
			
			// The badge settings list is indexed by the current mode index and must cover that
			// index.
			return _cardDiscountInfoProvider.BffWidgetModel
			                               .ModeBadgeSettingsModels[_bffModuleInfoProvider.GetCurrentModeIndex()]
			                               .TooltipAvailable;
		}
	}
}
