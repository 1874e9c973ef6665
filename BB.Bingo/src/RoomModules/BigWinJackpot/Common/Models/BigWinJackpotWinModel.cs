/*
 * Immutable record of a jackpot win. The communication service builds it from the win message and
 * raises it through JackpotWon. The info provider can hold one as LastWinner, and HasLastWinner
 * reports whether it is set.
 */
using BB.Features.User.Avatar.Models;
using System;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Models
{
    public class BigWinJackpotWinModel
    {
        public readonly DateTime TimeStamp;
        public readonly int ModeId;
        public readonly int Value;
        public readonly float Rate;
        public readonly UserAvatarModel Avatar;
        public readonly int FrameId;
        public readonly string Username;
        public readonly int Amount;

        public BigWinJackpotWinModel(
            DateTime timeStamp,
            int modeId,
            int value,
            float rate,
            UserAvatarModel avatar,
            int frameId,
            string username,
            int amount)
        {
            TimeStamp = timeStamp;
            ModeId = modeId;
            Value = value;
            Rate = rate;
            Avatar = avatar;
            FrameId = frameId;
            Username = username;
            Amount = amount;
        }
    }
}
