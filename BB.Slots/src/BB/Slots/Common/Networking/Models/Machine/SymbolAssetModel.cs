/*
 * Describes one symbol's asset: instance names, symbol, parent and group ids, sound, row and
 * column span, sheet indexes and wild, stacked and reward flags.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class SymbolAssetModel
    {
        public string InstanceName;
        public string AnticipationInstanceName;
        public int SymbolId;
        public int ParentSymbolId;
        public int GroupId;
        public int SoundId;
        public int RowSpan;
        public int ColumnSpan;
        public int SymbolXIndex;
        public int SymbolYIndex;
        public bool IsWild;
        public bool IsStacked;
        public bool IsRewardSymbol;
        /// <summary>
        /// Whitespace-only names count as absent, so a single space gives false.
        /// </summary>
        public bool HasAnticipationInstance => !string.IsNullOrWhiteSpace(AnticipationInstanceName);
    }
}
