/*
 * Orders static and animated symbol render entries by the DrawOrder of the bundle whose complex
 * index equals the entry's Id.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Reels.Render;

namespace BB.Slots.Common.Reels
{
    public class DrawOrderComparer : IComparer<StaticSymbolInfo>, IComparer<AnimSymbolInfo>
    {
        private readonly Dictionary<int, int> _orderByIds;
        public DrawOrderComparer(IList<SymbolBundle> bundles)
        {
            // ToDictionary throws if two bundles share a complex index.
            _orderByIds = bundles.ToDictionary(b => b.EnumerationInfo.ComplexIndex, b => b.DrawOrder);
        }

        public int Compare(StaticSymbolInfo x, StaticSymbolInfo y)
        {
            return Compare(x.Id, y.Id);
        }

        public int Compare(AnimSymbolInfo x, AnimSymbolInfo y)
        {
            return Compare(x.Id, y.Id);
        }

        private int Compare(int x, int y)
        {
            if (!_orderByIds.TryGetValue(x, out var orderX) ||
                !_orderByIds.TryGetValue(y, out var orderY))
            {
                // An id with no bundle compares as equal to anything, so unknown symbols get no
                // defined order relative to the others.
                return 0;
            }
            return orderX.CompareTo(orderY);
        }
    }
}
