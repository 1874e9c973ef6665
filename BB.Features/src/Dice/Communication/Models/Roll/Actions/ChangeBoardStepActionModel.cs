/*
 * Defines a board-change step action over a configuration, and exposes the index of the first tile
 * on that configuration's board.
 */
using System.Linq;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Common;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class ChangeBoardStepActionModel<TConfiguration> : ConfigurationStepActionModelBase<TConfiguration>
        where TConfiguration : ConfigurationBaseModel
    {
        /// <summary>
        /// Reads the first tile in the order of Configuration.Board.Tiles; Enumerable.First throws
        /// if the board has no tiles.
        /// </summary>
        public int FirstTileIndex => Configuration.Board.Tiles.First().Index;

        public ChangeBoardStepActionModel(TConfiguration configuration)
            : base(configuration, StepActionType.ChangeBoard)
        {
        }
    }
}
