/*
 * Carries the outcome of a messaging connect attempt: a success flag plus optional room data and
 * an optional exception, fixed at construction and read through readonly fields.
 */
#region

using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using System;

#endregion

namespace BB.Bingo.Room.Common.Communication
{
    public class BingoMessagingConnectResult
    {
        public readonly RoomDataModel RoomData;
        public readonly bool IsSuccessful;
        public readonly Exception Exception;

        public BingoMessagingConnectResult(bool isSuccessful, RoomDataModel roomData = null, Exception exception = null)
        {
            IsSuccessful = isSuccessful;
            RoomData = roomData;
            Exception = exception;
        }
    }
}
