/*
 * Raises activation and expiry events, each carrying the BoostModel.
 */
using BB.Features.Boosts.Models;
using System;

namespace BB.Features.Boosts
{
    public interface IBoostsEventProducer
    {
        event Action<BoostModel> BoostActivated;

        event Action<BoostModel> BoostExpired;
    }
}
