/*
 * Immutable chest visuals for a bundle, namely a decoration resource name and a level, both copied
 * from the bundle DTO.
 */
namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    public class ChestModel
    {
        public readonly string BffChestDecorationResourceName;
        public readonly int Level;

        public ChestModel(string bffChestDecorationResourceName, int level)
        {
            BffChestDecorationResourceName = bffChestDecorationResourceName;
            Level = level;
        }
    }
}
