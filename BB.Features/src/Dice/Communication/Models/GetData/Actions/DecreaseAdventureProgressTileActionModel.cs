/*
 * Tile action whose Type the base constructor fixes to DecreaseAdventureProgress; its only payload
 * is the skin type used for the progress update.
 */
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class DecreaseAdventureProgressTileActionModel : TileActionModel
    {
        public readonly UpdateProgressSkinType SkinType;
        public DecreaseAdventureProgressTileActionModel(UpdateProgressSkinType skinType) : base(TileActionType.DecreaseAdventureProgress)
        {
            SkinType = skinType;
        }
    }
}
