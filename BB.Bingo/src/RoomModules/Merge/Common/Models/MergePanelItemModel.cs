/*
 * Converted status panel entry: a BingoModifiers value and its size, both readonly once
 * constructed.
 */
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.Merge.Common.Models
{
    internal class MergePanelItemModel
    {
        public readonly BingoModifiers Modifier;
        public readonly int Size;

        public MergePanelItemModel(BingoModifiers modifier, int size)
        {
            Modifier = modifier;
            Size = size;
        }
    }
}
