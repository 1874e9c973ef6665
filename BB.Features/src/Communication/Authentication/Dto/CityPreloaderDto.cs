/*
 * Preloader skin, video asset name and an array of TimeStepDto buttons for a city, with no
 * behaviour.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class CityPreloaderDto
    {
        public string skinName;

        public string videoAsset;

        public TimeStepDto[] buttons;
    }
}
