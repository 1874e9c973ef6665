/*
 * Result for a bingo game that ended through a disconnect. It holds the reason and the exception,
 * both set by the tuple-assigning constructor.
 */
using System;
using BB.Features.CityConnectionLost;

namespace BB.Bingo.City.Common.Results
{
    public class BingoGameDisconnectedResult : BingoGameResultBase
    {
        public readonly DisconnectReason Reason;
        public readonly Exception Exception;

        public BingoGameDisconnectedResult(DisconnectReason reason, Exception ex) => (Reason, Exception)
            = (reason, ex);
    }
}
