/*
 * One exchangeable item: its position, server item id, and the index and label of its subset.
 * JokerController groups these into pages by SubsetIndex.
 */
namespace BB.Features.Joker.Communication
{
    public class JokerExchangeItemModel
    {
        public readonly int Index;

        public readonly int ItemId;

        public readonly int SubsetIndex;

        public readonly string SubsetLabel;

        public JokerExchangeItemModel(int index, int itemId, int subsetIndex, string subsetLabel)
        {
            Index = index;
            ItemId = itemId;
            SubsetIndex = subsetIndex;
            SubsetLabel = subsetLabel;
        }
    }
}
