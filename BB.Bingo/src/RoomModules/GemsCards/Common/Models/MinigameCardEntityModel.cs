/*
 * Maps a server entity tag to a tile type and keeps the lowercased tag for other uses.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class MinigameCardEntityModel
    {
        public readonly string TypeTag;
        public readonly MinigameTileType Type;

        public MinigameCardEntityModel(string typeTag)
        {
            // Lowercasing first makes "Gem" and "GEM" both match. A null tag throws here.
            TypeTag = typeTag.ToLowerInvariant();
            switch (TypeTag)
            {
                case "super": Type = MinigameTileType.Super; break;
                case "chest": Type = MinigameTileType.Chest; break;
                case "gem": Type = MinigameTileType.Gem; break;
                // Any unknown tag, for example "coin", falls back to Ordinal.
                default: Type = MinigameTileType.Ordinal; break;
            }
        }
    }
}
