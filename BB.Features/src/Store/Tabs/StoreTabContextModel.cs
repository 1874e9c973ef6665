/*
 * Holds a store tab together with its string key/value context, which the tile factories copy into
 * store error contexts.
 */
using System.Collections.Generic;
using BB.Features.Store.Models;

namespace BB.Features.Store.Tabs
{
    internal class StoreTabContextModel
    {
        public readonly StoreTab Tab;
        public readonly IDictionary<string, string> Context;
        
        public StoreTabContextModel(StoreTab tab, IDictionary<string, string> context)
        {
            Tab = tab;
            Context = context;
        }
    }
}
