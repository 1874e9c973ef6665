namespace BB.Slots.Common.Networking.Models.Machine
{
    public class CoveredSymbolModel
    {
        public int FromSymbolId;
        public int ToSymbolId;
        /// <summary>
        /// Level goes with the symbol change from FromSymbolId to ToSymbolId.
        /// </summary>
        public int Level;
    }
}
