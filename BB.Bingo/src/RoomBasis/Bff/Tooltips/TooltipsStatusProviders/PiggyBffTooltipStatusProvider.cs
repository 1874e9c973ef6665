/*
 * Reports whether the piggy tooltip may show in the mode selector. Every check needs settings to
 * allow the tooltip for the session's city and the piggy to be in Active status. The start and
 * mode-switch checks also need piggy enabled in bingo and the current mode below the highest
 * available one. The end-round check instead needs the piggy to be just unlocked.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Piggy.Common;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;

namespace BB.Bingo.RoomBasis.Bff.Tooltips.TooltipsStatusProviders
{
	internal class PiggyBffTooltipStatusProvider : IPiggyBffTooltipStatusProvider
	{
		private readonly IPiggyService _piggyService;
		private readonly IPiggySettings _piggySettings;
		private readonly IPiggyModuleInfoProvider _piggyModuleInfoProvider;
		private readonly IBingoSession _session;
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

		public PiggyBffTooltipStatusProvider(IPiggyService piggyService,
		                                     IPiggySettings piggySettings,
		                                     IPiggyModuleInfoProvider piggyModuleInfoProvider,
		                                     IBingoSession session,
		                                     IBffModuleInfoProvider bffModuleInfoProvider)
		{
			_piggyService = piggyService;
			_piggySettings = piggySettings;
			_piggyModuleInfoProvider = piggyModuleInfoProvider;
			_session = session;
			_bffModuleInfoProvider = bffModuleInfoProvider;
		}

		public bool IsAvailableOnStart()
		{
			return IsPiggyTooltipAvailable() && IsCurrentModeLessThanMaxAvailable();
		}

		public bool IsAvailableOnModeSwitched(bool modeIncreased)
		{
			// Only a switch that did not raise the mode qualifies.
			return !modeIncreased && IsPiggyTooltipAvailable() && IsCurrentModeLessThanMaxAvailable();
		}

		public bool IsAvailableOnEndRound()
		{
			return IsPiggyJustUnlockedAndActiveForTooltip();
		}

		private bool IsPiggyTooltipAvailable()
		{
			return IsPiggyActiveForTooltip() && _piggyModuleInfoProvider.BingoInfo.IsEnabled;
		}

		private bool IsCurrentModeLessThanMaxAvailable()
		{
			// For example, current index 1 with max available index 2 gives true, while current
			// index 2 gives false.
			return _bffModuleInfoProvider.GetCurrentModeIndex() < _bffModuleInfoProvider.GetMaxAvailableModeIndex();
		}

		private bool IsPiggyJustUnlockedAndActiveForTooltip()
		{
			return IsPiggyActiveForTooltip() && _piggyModuleInfoProvider.BingoInfo.IsJustUnlocked;
		}

		private bool IsPiggyActiveForTooltip()
		{
			return _piggySettings.CanShowBffTooltip(_session.City.Id) && _piggyService.Info.Status == PiggyStatus.Active;
		}
	}
}
