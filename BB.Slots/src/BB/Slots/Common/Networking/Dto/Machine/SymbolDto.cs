namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class SymbolDto
    {
        /// <summary>
        /// Readable aliases over the one-letter fields that the JSON uses.
        /// </summary>
        public int id => i;

        public int reelId => r;

        public int symbolId => s;

        public int orderId => o;

        // These fields are here to deserialize the json correctly.
        public int r; // reelId
        public int s; // symbolId
        public int i; // id
        public int o; // orderId
    }
}
