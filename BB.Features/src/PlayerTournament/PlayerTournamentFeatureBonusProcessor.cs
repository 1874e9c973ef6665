/*
 * Handles player tournament bonuses for the bonus pipeline. GetSupportedTypes offers the
 * PlayerTournament type only while contests are enabled, and IsSuitable tests a bonus's type with
 * In against that array, so both follow the setting at each call. Process ignores the bonus
 * contents and adds one to the gifts counter unless contests hidden mode is on.
 */
using System;
using BB.Features.Bonuses.Dto;
using BB.Features.Bonuses.Processing;
using BB.Features.GiftCenter.Icon;
using BB.Features.PlayerTournament.Settings;
using BB.Utils;

namespace BB.Features.PlayerTournament
{
    public class PlayerTournamentFeatureBonusProcessor : IFeatureBonusProcessor, IFeatureBonusInfoProvider
    {
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly IGiftsCounterService _giftsCounterService;

        public PlayerTournamentFeatureBonusProcessor(
            IPlayerTournamentSettings playerTournamentSettings,
            IGiftsCounterService giftsCounterService)
        {
            _playerTournamentSettings = playerTournamentSettings;
            _giftsCounterService = giftsCounterService;
        }

        public bool IsSuitable(BonusMessagingDto bonus) =>
            bonus.bonusTypeId.In(GetSupportedTypes());

        public void Process(BonusMessagingDto _)
        {
            if (!_playerTournamentSettings.IsContestsHiddenModeEnabled)
            {
                _giftsCounterService.AddBonuses(1);
            }
        }

        /// <summary>
        /// The array is built anew on each call, so a settings change takes effect on the next
        /// check.
        /// </summary>
        public BonusType[] GetSupportedTypes() =>
            _playerTournamentSettings.IsContestsEnabled
                ? new[] { BonusType.PlayerTournament }
                : Array.Empty<BonusType>();
    }
}
