/*
 * Orders position entries by resource tag using ordinal, case-sensitive comparison. A null entry
 * or null tag sorts before any non-null tag. Default is the single shared instance.
 */
using System.Collections.Generic;

namespace BB.Bingo.Common.Nodes {
    internal class RenderNodePositionInfoResourceTagComparer : IComparer<RenderNodePositionInfoBase> {
        public static readonly RenderNodePositionInfoResourceTagComparer Default = new RenderNodePositionInfoResourceTagComparer();

        private RenderNodePositionInfoResourceTagComparer() { }

        public int Compare(RenderNodePositionInfoBase x, RenderNodePositionInfoBase y) {
            return string.Compare(x?.ResourceTag, y?.ResourceTag, System.StringComparison.Ordinal);
        }
    }
}
