/*
 * Defines the error contexts attached to store error reports. StoreErrorContextBase fixes the
 * domain code and message for every store error, StoreErrorContext holds one context string, and
 * the subclasses add skin, tab or tile fields on top. Each subclass constructor turns its
 * dictionary into a string with ToJsonStringValue and passes it up, so only the base class holds
 * the context data.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Utils;
using BB.Features.Store.Models;

namespace BB.Features.Store.ErrorHandling
{
    public class SkinStoreErrorContext : StoreErrorContext
    {
        public readonly string skin;

        /// <summary>
        /// The whole store context, grouped by tab, goes into the single context string, and the
        /// skin is kept as a separate field.
        /// </summary>
        public SkinStoreErrorContext(string skin, IDictionary<StoreTab, ReadOnlyDictionary<string, string>> fullStoreContext) 
            : base(fullStoreContext.ToJsonStringValue())
        {
            this.skin = skin;
        }
    }

    public class StoreErrorContext : StoreErrorContextBase
    {
        public readonly string context;

        public StoreErrorContext(string context)
        {
            this.context = context;
        }
    }

    public abstract class StoreErrorContextBase : ErrorContextBase
    {
        public override DomainCode DomainCode => DomainCode.TileStore;
        public override string DomainMessage => "Store error.";
    }

    public class TabStoreErrorContext : StoreErrorContext
    {
        public readonly string tab;

        /// <summary>
        /// The tab is stored by its enum name, so reports carry a readable value rather than a
        /// number.
        /// </summary>
        public TabStoreErrorContext(StoreTab tab, IDictionary<string, string> tabContext) : base(tabContext.ToJsonStringValue())
        {
            this.tab = tab.ToString();
        }
    }

    public class TileStoreErrorContext : TabStoreErrorContext
    {
        public readonly string tileId;
        public readonly string asset;

        /// <summary>
        /// Both tileId and asset are stored as given, with no null check.
        /// </summary>
        public TileStoreErrorContext(string tileId, string asset, StoreTab tab, IDictionary<string, string> context) : base(tab, context)
        {
            this.tileId = tileId;
            this.asset = asset;
        }
    }
}
