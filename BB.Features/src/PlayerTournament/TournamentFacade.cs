/*
 * Keeps the latest tournament snapshot from the communication service and exposes its fields to
 * the rest of the feature. Every property and ProcessRewardsAsync read the shared _data field,
 * which is null until RefreshDataFromServerAsync stores a snapshot. A refresh checks the snapshot
 * and maps it to a refresh status. A rewards call sends the stored tournament id to the service
 * and wraps the reply in a TournamentRewardHandler. Both reset this tournament's featured-docks
 * badge to none when they finish without cancellation, the refresh only on Ok.
 */
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Communication.Services;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Models;
using BB.Features.PlayerTournament.Tabs;
using BB.Features.Rewards;
using BB.Features.StyleUi.Common.Models;
using BB.Utils;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament
{
    internal class TournamentFacade
        : ITournamentFacade
    {
        private readonly ITournamentCommunicationService               _tournamentService;
        private readonly IFeaturedDocksBadgeDataRepository             _featuredDocksBadgeDataRepository;
        private readonly IRewardsHandler                               _rewardsHandler;

        /// <summary>
        /// Last snapshot from the server. It is replaced on every non-cancelled refresh, including
        /// refreshes rejected as unsuitable, and is null before the first one.
        /// </summary>
        private PlayerTournamentModel _data;

        public TournamentFacade(ITournamentCommunicationService tournamentService,
                                IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
                                IRewardsHandler rewardsHandler)
        {
            _tournamentService               = tournamentService;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
            _rewardsHandler                  = rewardsHandler;
        }

        /// <summary>
        /// Each property here dereferences _data directly, so reading one before a refresh has
        /// stored a snapshot throws NullReferenceException. The ones that read CurrentPlayer also
        /// need it to be set, which an Ok refresh guarantees.
        /// </summary>
        public PlayerStatus                          PlayerStatus       => _data.PlayerStatus;

        public int                                   PlayerPoints       => _data.CurrentPlayer.Points;
        public int?                                  BadgeId            => _data.BadgeId;
        public int                                   ThemeId            => _data.ThemeId;
        public TournamentInflowType                  InflowType         => _data.InflowType;
        public string                                TournamentId       => _data.TournamentId;
        public TournamentStatus                      TournamentStatus   => _data.TournamentStatus;

        public int                                   PlayerId           => _data.CurrentPlayer.UserId;

        /// <summary>
        /// Only valid for participants: any other player status throws InvalidOperationException.
        /// </summary>
        public int                                   PlayerRank
        {
            get
            {
                if (_data.PlayerStatus != PlayerStatus.Participant)
                {
                    throw new InvalidOperationException();
                }

                return _data.CurrentPlayer.Rank;
            }
        }

        /// <summary>
        /// Only valid while the player is pending: a participant or any other status throws
        /// InvalidOperationException.
        /// </summary>
        public int                                   PlayerThreshold
        {
            get
            {
                if (_data.PlayerStatus != PlayerStatus.Pending)
                {
                    throw new InvalidOperationException();
                }

                return _data.Threshold;
            }
        }

        public bool                                  IsFirstOpen        => _data.IsFirstOpen;

        public RewardModel[]                         PlayerParticipantsTabRewards => _data.CurrentPlayer.TopRewards;
        public RewardModel[]                         PlayerWonTabRewards          => _data.CurrentPlayer.WinRewards ;

        public IEnumerable<PlayerModel>               Participants       => _data.Participants;
        public IEnumerable<PrizeModel>                PrizeTable         => _data.PrizeTable;

        /// <summary>
        /// Maps the server tab type to the tab opened first. The collect, live and confirmed-lost
        /// participant states all share the Participants tab. Any unlisted value, including
        /// Undefined, throws ArgumentOutOfRangeException, but an Ok refresh never leaves Undefined
        /// here.
        /// </summary>
        public TournamentTab                          InitialTab
        {
            get
            {
                switch (_data.CurrentTabType)
                {
                    case TournamentTabType.ParticipantWon            : return TournamentTab.Won;
                    case TournamentTabType.ParticipantCollect        : return TournamentTab.Participants;
                    case TournamentTabType.ParticipantLose           : return TournamentTab.LoseParticipant;
                    case TournamentTabType.ParticipantLive           : return TournamentTab.Participants;
                    case TournamentTabType.PendingLose               : return TournamentTab.Lose;
                    case TournamentTabType.PendingBalance            : return TournamentTab.Balance;
                    case TournamentTabType.PendingThresholdLose      : return TournamentTab.LoseThreshold;
                    case TournamentTabType.ParticipantConfirmedLost  : return TournamentTab.Participants;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        public IDictionary<TournamentItemValueType, int> ItemValuePoints => _data.ItemValuePoints;

        public DateTime                              EndsIn             => _data.EndsIn;
        public DateTime                              LastTimeToReach    => _data.LastTimeToReach;
        public bool                                  HasLastTimeToReach => _data.HasLastTimeToReach;

        public IEnumerable<StyleConfigsModel>         StyleConfigs       => _data.StyleConfigs;

        public int                                   ViralReferenceId   => _data.ViralReferenceId;



        /// <summary>
        /// A cancelled fetch returns a result with no status and leaves _data untouched. Otherwise
        /// the checks run in a fixed order: maintenance wins, then Expired and NotEligible, and any
        /// other problem becomes DataUnsuitable. For example, a snapshot that is both in
        /// maintenance and expired reports UnderMaintenance.
        /// </summary>
        public async Task<OperationResult<TournamentRefreshStatus>> RefreshDataFromServerAsync(string       tournamentId,
                                                                                               IViewContext  viewContext,
                                                                                               CancellationToken cancellationToken)
        {
            var result = await _tournamentService.GetTournamentDataAsync(tournamentId, viewContext, cancellationToken);
            if (result.IsCancelled)
            {
                return new OperationResult<TournamentRefreshStatus>();
            }

            _data = result.Result;

            // All rejection conditions are tested together, so the badge is cleared only on the Ok
            // path; the nested checks below only choose which failure status to report.
            if (_data             == null                                              || 
                _data.CurrentPlayer == null                                            ||
                _data.IsMaintenance                                                    ||
                _data.TournamentStatus == Communication.Model.TournamentStatus.Expired ||
                _data.TournamentStatus == Communication.Model.TournamentStatus.NotEligible ||
                _data.CurrentTabType == TournamentTabType.Undefined )
            {
                // A null snapshot goes straight to DataUnsuitable. So does a non-null snapshot
                // whose only problem is a missing current player or an Undefined tab, because the
                // switch matches neither status.
                if (_data != null)
                {
                    if (_data.IsMaintenance)
                    {
                        return new OperationResult<TournamentRefreshStatus>(TournamentRefreshStatus.UnderMaintenance);
                    }


                    switch (_data.TournamentStatus)
                    {
                        case Communication.Model.TournamentStatus.Expired       : return new OperationResult<TournamentRefreshStatus>(TournamentRefreshStatus.Expired);
                        case Communication.Model.TournamentStatus.NotEligible   : return new OperationResult<TournamentRefreshStatus>(TournamentRefreshStatus.NotEligible);
                    }
                }

                return new OperationResult<TournamentRefreshStatus>(TournamentRefreshStatus.DataUnsuitable);
            }

            // Reached only when every check passed.
            _featuredDocksBadgeDataRepository.UpdateBadgeType(ItemType.PlayerTournament, tournamentId, CardInfo.BadgeType.None);
            return new OperationResult<TournamentRefreshStatus>(TournamentRefreshStatus.Ok);
        }



        /// <summary>
        /// Needs a prior refresh because it reads the tournament id from _data. The view context
        /// falls back to the controller's own, and the controller's stop token cancels the request.
        /// A cancelled request returns a result with no handler and leaves the badge unchanged.
        /// </summary>
        public async Task<IOperationResult<ITournamentRewardHandler>> ProcessRewardsAsync(ControllerBase controller, IViewContext viewContext = null)
        {
            viewContext             = viewContext ?? controller.ViewContext;

            var rewardsResult      = await _tournamentService.ProcessRewardsAsync(_data.TournamentId, viewContext, controller.StopToken);
            if (rewardsResult.IsCancelled)
            {
                return new OperationResult<ITournamentRewardHandler>();
            }

            _featuredDocksBadgeDataRepository.UpdateBadgeType(ItemType.PlayerTournament, _data.TournamentId, CardInfo.BadgeType.None);
            // The handler receives the same controller, the resolved view context, the injected
            // rewards handler and the server's rewards reply.
            return new OperationResult<ITournamentRewardHandler>(new TournamentRewardHandler(controller, viewContext, _rewardsHandler, rewardsResult.Result));

        }
    }
}
