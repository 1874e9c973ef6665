using BB.Bingo.RoomModules.ScratchCards.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.ScratchCards.Models;

namespace BB.Bingo.RoomModules.ScratchCards.Common
{
    /// <summary>
    /// Maps one scratch cards DTO into three models: info, round and progress.
    /// </summary>
    internal interface IScratchCardsDataConverter
    {
        /// <summary>
        /// Конвертирует Dto в информационную модель карточек.
        /// </summary>
        /// <param name="dto">Объект Dto.</param>
        ScratchCardsInfoModel ToInfoModel(ScratchCardsDto dto);

        /// <summary>
        /// Конвертирует Dto в данные конкретного раунда.
        /// </summary>
        /// <param name="dto">Объект Dto.</param>
        ScratchCardsRoundModel ToRoundModel(ScratchCardsDto dto);

        /// <summary>
        /// Конвертирует Dto в прогресс хроникии.
        /// </summary>
        /// <param name="dto">Объект Dto.</param>
        ScratchCardsProgressModel ToProgressModel(ScratchCardsDto dto);
    }
}
