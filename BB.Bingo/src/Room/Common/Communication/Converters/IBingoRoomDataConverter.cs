/*
 * Converts a card freeze DTO into its model, taking the current time as an argument rather than
 * reading a clock.
 */
using System;
using BB.Bingo.Room.Common.Communication.Dtos;
using BB.Bingo.Room.Common.Communication.Models;

namespace BB.Bingo.Room.Common.Communication.Converters
{
    internal interface IBingoRoomDataConverter
    {
        CardFreezeDataModel ConvertToCardFreezeDataModel(CardFreezeDto dto, DateTime nowDateTime);
    }
}
