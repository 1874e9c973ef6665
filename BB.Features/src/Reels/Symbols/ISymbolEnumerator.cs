/*
 * Extends the icon enumerator with reel and line counts, lookups for win tapes and for correcting
 * a win index by velocity sign, and queries for drawable sizes and draw indices, plus an event
 * that carries an int, a ulong and an int when a drawable update is requested.
 */
using BB.Features.ReelsEngine;
using Monosyne;
using System;
using System.Collections.Generic;

namespace BB.Features.Reels.Symbols
{
    public interface ISymbolEnumerator : IIconEnumerator
    {
        event Action<int, ulong, int> RequestingUpdateDrawable;
        int ReelCount { get; }
        int LineCount { get; }
        int GetCorrectionWinIndex(int reel, int line, uint enumerationId, int yVelocitySign);
        void SetAllWinTapes(IReadOnlyList<IReadOnlyList<int>> winTapes);

        bool TryGetSize(int drawableId, out Size size);

        int CorrectDrawIndex(int drawableId);

        int GetNextSpined(int reelIndex, uint enumerationIndex);
    }
}
