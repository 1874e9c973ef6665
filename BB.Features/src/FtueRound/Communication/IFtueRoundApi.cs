/*
 * Server calls for a tutorial round: start and end requests keyed by round id with instrumentation
 * data, plus a fast-forward switch. The end request also carries the last-round flag and the
 * rewards.
 */
using System.Threading.Tasks;

namespace BB.Features.FtueRound.Communication {
    internal interface IFtueRoundApi {
        Task<FtueTutorialStartRoundResponse> RequestStartRoundAsync(int roundId, FtueStartRoundInstrumentationDto instrumentation);
        Task<FtueTutorialEndRoundResponse> RequestEndRoundAsync(int roundId, bool isLastRound, FtueRewardDto[] rewards, FtueEndRoundInstrumentationDto instrumentation);
        Task SendSwitchFastForwardStateRequestAsync(bool isFastForwardTurnedOn);
    }
}
