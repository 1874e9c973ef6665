/*
 * Converts a city configuration DTO from static data into a CityConfigModel, copying each mapped
 * field one to one and keeping the DTO itself on the model.
 */
using BB.Features.City.Models;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.City.Converters
{
    internal static class CityConfigConverter
    {
        /// <summary>
        /// Keeps the source DTO in Raw so fields not mapped here stay reachable.
        /// </summary>
        public static CityConfigModel ToCityConfigModel(this CityConfigDto dto)
        {
            // Values are copied as they stand, with no checks or defaults;
            // show_number_of_cards_buttons is the source of ShowButtonTitles.
            return new CityConfigModel
            {
                ShadowCardColor = dto.shadow_card_color,
                ShowFlashBingo = dto.show_flash_bingo,
                ShowFlashBall = dto.show_flash_ball,
                FlashBingoDelay = dto.flash_bingo_delay,
                FlashBallDelay = dto.flash_ball_delay,
                HasCollections = dto.has_collections,
                BingoAnimationPath = dto.bingo_animation,
                ShowButtonTitles = dto.show_number_of_cards_buttons,
                Raw = dto
            };
        }
    }
}
