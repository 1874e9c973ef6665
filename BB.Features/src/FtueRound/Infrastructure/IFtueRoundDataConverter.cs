/*
 * Builds a round model from a round id, its config and the user's profile.
 */
using BB.Features.FtueRound.Models;
using BB.Features.User.Models;

namespace BB.Features.FtueRound.Infrastructure {
    internal interface IFtueRoundDataConverter {
        FtueRoundModel ToRoundModel(
            int roundId,
            FtueRoundConfig roundConfig,
            UserProfileModel userProfile);
    }
}
