/*
 * Chef config: banner interval in milliseconds, maximum bingo mode, and gift title and message.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefConfigDto
    {
        public int bannerIntervalMs;
        public int maxBingoMode;
        public string giftTitle;
        public string giftMessage;
    }
}
