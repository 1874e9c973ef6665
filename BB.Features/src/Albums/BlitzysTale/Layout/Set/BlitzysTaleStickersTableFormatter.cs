/*
 * Sets this album's sticker table to six columns by two rows, twelve cells.
 */
using BB.Features.Albums.Common.Layout.Set;

namespace BB.Features.Albums.BlitzysTale.Layout.Set
{
    internal class BlitzysTaleStickersTableFormatter : AsIsStickersTableFormatterBase
    {
        public BlitzysTaleStickersTableFormatter() : base(columns: 6, rows: 2)
        {
        }
    }
}
