/*
 * Scans tournament DTOs and records, in the open-requested repository, the ids of tournaments
 * whose current tab should be opened. Ids already present are skipped, so repeated Collect calls
 * never add the same id twice. Won, lost, pending-lose and pending-threshold-lose tabs qualify
 * unconditionally. The live participant tab and the pending balance tab qualify only when the
 * popups config is available and its matching show flag is set.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.FeaturedSystem;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.RoomModules.GemsCards;
using BB.Utils;
using PlayerTournamentDto = BB.Features.Communication.Authentication.Dto.PlayerTournamentDto;
namespace BB.Features.PlayerTournament.Common
{
    internal class TournamentCollector : IRequestCollector<PlayerTournamentDto>
    {
        private readonly ITournamentOpenRequestedRepository _tournamentOpenRequestedRepository;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        
        public TournamentCollector(ITournamentOpenRequestedRepository tournamentOpenRequestedRepository, 
            IFeaturedSystemGameConfigs featuredSystemGameConfigs)
        {
            _tournamentOpenRequestedRepository = tournamentOpenRequestedRepository;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        public void Collect(IDataEnumerator<PlayerTournamentDto> enumerator)
        {
            foreach (var tournament in enumerator.Enumerate())
            {
                // The numeric id is stored in its string form, the same key used by Contains and
                // Add.
                var tournamentId = tournament.tournament_id.ToString();
                if (_tournamentOpenRequestedRepository.Contains(tournamentId))
                    continue;

                // Example: a ParticipantLive tournament is added only if show_participants is set
                // in an available config, while a ParticipantWon one is added whatever the config
                // says.
                if (tournament.current_tab_type.In(
                    TournamentTabType.ParticipantWon, 
                    TournamentTabType.ParticipantLose, 
                    TournamentTabType.PendingLose,
                    TournamentTabType.PendingThresholdLose)
                    || CanShowParticipantTab(tournament)
                    || CanShowPendingTab(tournament))
                {
                    _tournamentOpenRequestedRepository.Add(tournamentId);
                }
            }
        }

        private bool CanShowPendingTab(PlayerTournamentDto tournament)
        {
            var config = _featuredSystemGameConfigs.PlayerTournamentPopupsConfig;
            return config.IsAvailable 
                   && config.Config.show_pending 
                   && tournament.current_tab_type == TournamentTabType.PendingBalance;
        }
        
        private bool CanShowParticipantTab(PlayerTournamentDto tournament)
        {
            var config = _featuredSystemGameConfigs.PlayerTournamentPopupsConfig;
            return config.IsAvailable 
                   && config.Config.show_participants 
                   && tournament.current_tab_type == TournamentTabType.ParticipantLive;
        }
    }
}
