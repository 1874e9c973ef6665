/*
 * Gift request countdown in milliseconds and the amount of help required.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamGiftsDto {
        public long giftRequestCountdownInMillis;
        public int requiredAmountOfHelp;
    }
}
