/*
 * Wraps four daily tournament server calls. Each method builds a request factory closure and
 * passes it, with a static RPC address, to the injected conveyor, which returns the typed response
 * task. Every request carries the session id from the shared ServerSession.
 */
using System;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments.Api
{
    public class TournamentsApi : ITournamentsApi
    {
        private readonly ServerSession _serverSession;
        private readonly IRequestConveyor _conveyor;
        private readonly Random _random;

        /// <summary>
        /// These fields are static, so all instances share the four RpcAddress objects, each built
        /// with its own ServerCommunicator.
        /// </summary>
        private static readonly RpcAddress RoundUpdatesRpc =
            new RpcAddress(new ServerCommunicator(), "round/updates");
        private static readonly RpcAddress RedeemPayoutRpc =
            new RpcAddress(new ServerCommunicator(), "tournaments/redeemPayout");
		private static readonly RpcAddress RequestExtraTournamentEntryRpc =
            new RpcAddress(new ServerCommunicator(), "bingoSubscriptions/requestExtraTournamentEntry");
		private static readonly RpcAddress RankingsRpc =
            new RpcAddress(new ServerCommunicator(), "tournaments/rankings");

        public TournamentsApi(ServerSession serverSession, IRequestConveyor conveyor, Random random)
        {
            _serverSession = serverSession;
            _conveyor = conveyor;
			_random = random;
		}

        public Task<RoundUpdatesResponse> RoundUpdatesAsync()
        {
            // The factory is a closure, so the session id is read each time the conveyor invokes
            // it, not when this method is called.
            Func<object> requestFactory = () => new RoundUpdatesRequest
            {
                sid = _serverSession.SessionId,
            };

            return _conveyor.MakeRequestAsync<RoundUpdatesResponse>(RoundUpdatesRpc, requestFactory);
        }

	    public Task<RedeemPayoutResponse> RedeemPayoutAsync(int tournamentId)
        {
			Func<object> requestFactory = () =>
				new RedeemPayoutRequest
				{
					city_ids = tournamentId,
					sid = _serverSession.SessionId,
				};

			return _conveyor.MakeRequestAsync<RedeemPayoutResponse>(RedeemPayoutRpc, requestFactory);
		}

		public Task<RequestExtraTournamentEntryResponse> RequestExtraTournamentEntryAsync()
        {
			Func<object> requestFactory = () =>
				new RequestExtraTournamentEntryRequest
				{
					sid = _serverSession.SessionId,
				};
	
			return _conveyor.MakeRequestAsync<RequestExtraTournamentEntryResponse>(RequestExtraTournamentEntryRpc, requestFactory);
		}

		public Task<RankingsResponse> RankingsAsync(int cityId, RankingFilter filter, int start, int limit)
		{
			// Only RankingFilter.Friends maps to "friends"; every other filter value is sent as
			// "global".
			var filterString = filter == RankingFilter.Friends ? "friends" : "global";
			// z is drawn from the shared Random on each factory call, giving a value from 0 to
			// 9998.
			Func<object> requestFactory = () =>
				new RankingsRequest
				{
                    city_id = cityId,
					start = start,
					limit = limit,
					filter = filterString,
					z = _random.Next(9999),
					sid = _serverSession.SessionId,
				};
	
			return _conveyor.MakeRequestAsync<RankingsResponse>(RankingsRpc, requestFactory);
		}
	}
}
