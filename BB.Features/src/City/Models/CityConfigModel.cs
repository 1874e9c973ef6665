/*
 * Display settings for a city, with the raw CityConfigDto kept in Raw; a custom bingo animation is
 * reported only when BingoAnimationPath has non-whitespace text.
 */
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.City.Models
{
    public class CityConfigModel
    {
        public string ShadowCardColor;
        public bool ShowFlashBingo;
        public bool ShowFlashBall;
        public int FlashBingoDelay;
        public int FlashBallDelay;
        public bool HasCollections;

        public string BingoAnimationPath;
        public bool HasCustomBingoAnimation => !string.IsNullOrWhiteSpace(BingoAnimationPath);

        public bool ShowButtonTitles;

        public CityConfigDto Raw;
    }
}
