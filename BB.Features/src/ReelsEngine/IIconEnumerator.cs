/*
 * Takes the initial and the spun reel icon lists, returns the next or initial icon for a reel and
 * enumeration index, and accepts win tapes and win indices.
 */
using System.Collections.Generic;

namespace BB.Features.ReelsEngine
{
    public interface IIconEnumerator
    {
        void SetInitialReels(List<List<int>> initialReels);
        void SetSpinedReels(List<List<int>> spinedReels);
        int GetNext(int reelIndex, uint entityEnumerationIndex);
        int GetInitial(int reelIndex, uint entityEnumerationIndex);
        void SetWinTapes(int reel, IEnumerable<int> tapes);
        void SetWinIndex(int reel, int line, int winIndex);
        void SetMappedWinIndex(int reel, int line, uint enumerationId);
    }
}
