using LORNEREX.Features.Feed.Model;

namespace LORNEREX.Slots.Common.Networking.Dto.SpinResult
{
    public class PopupBigWinDto
    {
        public BigWinType type;
        public long coinsWon;
    }
}
