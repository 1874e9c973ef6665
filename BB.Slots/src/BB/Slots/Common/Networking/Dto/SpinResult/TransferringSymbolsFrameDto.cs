/*
 * Describes symbols moving between reels. Each source reel, keyed by int, lists cell moves that
 * give the target cell group, the source and target rows, and the symbol before and after the
 * move.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class TransferringSymbolsCellDto
    {
        public int toCellGroupId;
        public int fromRow;
        public int toRow;
        public int fromSymbolId;
        public int toSymbolId;
    }

    public class TransferringSymbolsReelDto
    {
        public int fromCellGroupId;
        public TransferringSymbolsCellDto[] data;
    }

    public class TransferringSymbolsFrameDto : FrameDto
    {
        public Dictionary<int, TransferringSymbolsReelDto> reels;
    }
}
