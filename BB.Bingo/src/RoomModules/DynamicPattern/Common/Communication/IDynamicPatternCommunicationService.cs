/*
 * Raises events carrying a cards configuration model or a bingo card model when each is received.
 */
using System;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;

namespace BB.Bingo.RoomModules.DynamicPattern.Common.Communication
{
    internal interface IDynamicPatternCommunicationService
    {
        event Action<DynamicPatternCardConfigurationModel> CardsConfigurationReceived;
        event Action<DynamicPatternBingoCardModel> BingoCardReceived;
    }
}
