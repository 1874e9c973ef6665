/*
 * Root of the card discount data: one boost entry plus settings for each mode.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount
{
    public class CardDiscountDto
    {
        public BoostDataDto boostData;
        public ModeSettingsDto[] modes;
    }
}
