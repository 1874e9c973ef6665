/*
 * Per-symbol asset metadata: instance names, ids and grouping, sound, grid span and position, and
 * flags. isStacked is an int, while isWild and isRewardSymbol are booleans.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class SymbolAssetDto
    {
        public string instanceName;
        public string anticipationInstanceName;
        public int symbolId;
        public int parentSymbolId;
        public int groupId;
        public int soundId;
        public int rowSpan;
        public int colSpan;
        public int symbolXIndex;
        public int symbolYIndex;
        public bool isWild;
        public int isStacked;
        public bool isRewardSymbol;
    }
}
