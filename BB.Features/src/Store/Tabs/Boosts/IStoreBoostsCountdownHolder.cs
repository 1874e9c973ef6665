/*
 * Declares a disposable holder that takes a list of StoreBoostModel items and raises Expired with
 * the boost that ran out.
 */
using BB.Features.Store.Tabs.Boosts.Models;
using System;
using System.Collections.Generic;

namespace BB.Features.Store.Tabs.Boosts
{
    internal interface IStoreBoostsCountdownHolder : IDisposable
    {
        event Action<StoreBoostModel> Expired;

        void SetBoosts(List<StoreBoostModel> boosts);
    }
}
