/*
 * Holds the current round model, which the handlers and the views factory read through RoundModel.
 * A round is set up either by converting a config with the data converter or by taking a model
 * that is already built. Both paths then mark the collection items that the lookup reports as
 * already collected. RoundModel stays null until one SetupRound overload has run.
 */
using BB.Features.FtueRound.Models;
using BB.Features.User.Models;
using System;

namespace BB.Features.FtueRound.Infrastructure
{
    internal class FtueRoundInfoProvider : IFtueRoundInfoProvider
    {
        private readonly IFtueRoundDataConverter _dataConverter;

        public FtueRoundInfoProvider(IFtueRoundDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        public FtueRoundModel RoundModel { get; private set; }

        public void SetupRound(int roundId, FtueRoundConfig roundConfig, UserProfileModel userProfile, Func<int, bool> collectedItemsLookup)
        {
            RoundModel = _dataConverter.ToRoundModel(roundId, roundConfig, userProfile);
            MarkCollectedCollectionItems(collectedItemsLookup);
        }

        public void SetupRound(int roundId, FtueRoundConfig roundConfig)
        {
            // Config-only setup uses the stub profile and a lookup that always returns false, so
            // no collection item is marked.
            SetupRound(roundId, roundConfig, UserProfileModel.Stub, _ => false);
        }

        public void SetupRound(FtueRoundModel roundModel, Func<int, bool> collectedItemsLookup)
        {
            RoundModel = roundModel;
            MarkCollectedCollectionItems(collectedItemsLookup);
        }

        private void MarkCollectedCollectionItems(Func<int, bool> collectedItemsLookup)
        {
            // Each item for which the lookup returns true is collected. This relies on RoundModel
            // having just been assigned by the caller.
            foreach (var c in RoundModel.RoundSummary.GetCollectionItems(c => collectedItemsLookup(c.Id)))
                c.Collect();
        }
    }
}
