/*
 * Base for tile actions. Each subclass sets Type once through this constructor, and Type is
 * read-only, so callers can tell actions apart by it.
 */
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class TileActionModel
    {
        public TileActionModel(TileActionType type)
        {
            this.Type = type;
        }


        public TileActionType Type { get; }
    }
}
