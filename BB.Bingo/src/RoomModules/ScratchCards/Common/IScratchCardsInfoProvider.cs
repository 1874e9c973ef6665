using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.ScratchCards.Common.Models;
using BB.Features.ScratchCards.Models;

namespace BB.Bingo.RoomModules.ScratchCards.Common
{
    /// <summary>
    /// Scratch cards module data, exposed as separate round, info and progress models.
    /// </summary>
    internal interface IScratchCardsInfoProvider : IModuleInfoProvider
    {
        /// <summary>
        /// Модель получаемого раунда.
        /// </summary>
        ScratchCardsRoundModel RoundModel { get; }

        /// <summary>
        /// Модель информации скретч карточек.
        /// </summary>
        ScratchCardsInfoModel InfoModel { get; }
        
        /// <summary>
        /// Модель текущего прогресса миссий хроникии.
        /// </summary>
        ScratchCardsProgressModel ProgressModel { get; }
    }
}
