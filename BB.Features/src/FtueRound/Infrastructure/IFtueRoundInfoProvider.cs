/*
 * Holds the current tutorial round model, which one of three SetupRound overloads sets: from
 * config and profile, from config alone, or from a ready model. Two of them also take an
 * int-to-bool collected items lookup.
 */
using System;
using BB.Features.FtueRound.Models;
using BB.Features.User.Models;

namespace BB.Features.FtueRound.Infrastructure {
    public interface IFtueRoundInfoProvider {
        FtueRoundModel RoundModel { get; }
        void SetupRound(int roundId, FtueRoundConfig roundConfig, UserProfileModel userProfile, Func<int, bool> collectedItemsLookup);
        void SetupRound(int roundId, FtueRoundConfig roundConfig);
        void SetupRound(FtueRoundModel roundModel, Func<int, bool> collectedItemsLookup);
    }
}
