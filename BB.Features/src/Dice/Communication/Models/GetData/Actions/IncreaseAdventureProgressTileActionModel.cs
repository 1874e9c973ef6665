/*
 * Tile action whose Type the base constructor fixes to IncreaseAdventureProgress; its only payload
 * is the skin type used for the progress update, set once.
 */
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class IncreaseAdventureProgressTileActionModel : TileActionModel
    {
        public readonly UpdateProgressSkinType SkinType;
        
        public IncreaseAdventureProgressTileActionModel(UpdateProgressSkinType skinType)  : base(TileActionType.IncreaseAdventureProgress)
        {
            this.SkinType = skinType;
        }
    }
}
