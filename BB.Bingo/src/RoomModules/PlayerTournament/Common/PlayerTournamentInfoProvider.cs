/*
 * Holds the room's current tournament info model and rebuilds it from the city module payload each
 * time the module is collected. Collect reads a settings flag and picks one source: the first
 * contest run, or the older player_tournament block. Both paths pass the previous rank to the
 * converter, so the prior value carries into the new model. IsActive needs a model that is
 * enabled, and UpdateInfoModel and other callers rely on it before touching InfoModel.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.PlayerTournament.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.PlayerTournament.Settings;
using BB.Features.PlayerTournament.Utils;
using BB.Utils;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    internal class PlayerTournamentInfoProvider : IPlayerTournamentInfoProvider, IModuleCollector
    {
        private readonly IPlayerTournamentModuleDataConverter _playerTournamentModuleDataConverter;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        public PlayerTournamentInfoModel InfoModel { get; private set; }
        public bool IsActive => InfoModel != null && InfoModel.Enabled;
        /// <summary>
        /// Reads InfoModel with no null check, so use it only after a model has been collected, for
        /// example once IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.ThemeId.ToString();
        public string Id => "player_tournament";
        public ModuleType Type => ModuleType.PlugIn;

        public PlayerTournamentInfoProvider(IPlayerTournamentModuleDataConverter playerTournamentModuleDataConverter,
            IPlayerTournamentSettings playerTournamentSettings)
        {
            _playerTournamentModuleDataConverter = playerTournamentModuleDataConverter;
            _playerTournamentSettings = playerTournamentSettings;
        }

        /// <summary>
        /// When the payload has no tournament data, InfoModel keeps its previous value, so the
        /// result reports the old model's active state.
        /// </summary>
        public CollectResult Collect(CityModuleDto dto)
        {
            if (_playerTournamentSettings.IsContestsEnabled)
                ConvertContestRunInfoModel(dto);
            else
                ConvertPlayerTournamentInfoModel(dto);

            return new CollectResult(Id, Type, IsActive);
        }

        public void UpdateInfoModel(PlayerTournamentInfoUpdateModel infoUpdateModel)
        {
            // Updates are dropped while there is no model or it is disabled. They are not queued
            // for a later model.
            if (IsActive)
                InfoModel.Update(infoUpdateModel);
        }

        private void ConvertPlayerTournamentInfoModel(CityModuleDto dto)
        {
            // A missing block leaves the current model in place rather than clearing it.
            if (dto.player_tournament != null)
                InfoModel = _playerTournamentModuleDataConverter.ToInfoModel(dto.player_tournament,
                    InfoModel?.Rank);
        }

        private void ConvertContestRunInfoModel(CityModuleDto dto)
        {
            var contestRuns = dto?.game_feature?.tournaments?.contestRuns;
            if (contestRuns.IsNullOrEmpty())
                return;

            // Only contestRuns[0] is converted, and the per-mode points come from the bff section
            // instead of the run.
            var contestRunInfoModel = _playerTournamentModuleDataConverter.ToInfoModel(contestRuns[0], InfoModel?.Rank,
                dto?.bff?.pointsByMode);
            // In hidden mode the run is still converted but the result is discarded. InfoModel
            // stays as it was, which may be null, so IsActive stays false.
            if (!_playerTournamentSettings.IsContestsHiddenModeEnabled)
                InfoModel = contestRunInfoModel;
        }
    }
}
