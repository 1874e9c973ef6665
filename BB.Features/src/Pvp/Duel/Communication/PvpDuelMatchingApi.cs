/*
 * Answers the matching API without any network request, building every response from the matching
 * data already stored on the current duel. The game type, parameters and token are ignored, and
 * the task is returned already completed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Communication.Models;
using IXTALOR.Matching;

namespace BB.Features.Pvp.Duel.Communication {
    internal class PvpDuelMatchingApi : IMatchingApi {
        private readonly IPvpDataContext _context;

        public PvpDuelMatchingApi(IPvpDataContext context) {
            _context = context;
        }

        public Task<MatchGameResponse> MatchGame(string gameType, Dictionary<string, object> parameters, CancellationToken cancellationToken) {
            // Event and CurrentDuel must be populated before matching runs, otherwise this
            // dereference throws.
            PvpMatchingModel matching = _context.Event.CurrentDuel.Matching;
            return Task.FromResult(new MatchGameResponse() {
                    gameAccessToken = matching.AccessToken,
                    gameId = matching.GameId,
                    gameServerAddress = matching.GameServerUrl
            });
        }
    }
}
