/*
 * Result of a messaging connect attempt: a success flag plus data and an exception, which are null
 * unless passed; the constructor does not check that they agree with the flag.
 */
using System;

namespace BB.Features.Pvp.Duel.Communication.Models
{
    public class PvpDuelMessagingConnectResult
    {
        public readonly DuelDataModel Data;
        public readonly bool IsSuccessful;
        public readonly Exception Exception;

        public PvpDuelMessagingConnectResult(bool isSuccessful, DuelDataModel data = null, Exception exception = null)
        {
            Data = data;
            IsSuccessful = isSuccessful;
            Exception = exception;
        }
    }
}
