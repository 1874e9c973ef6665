/*
 * Four numbered card discounts and a second-chance discount, all held as strings, unlike the int
 * discounts in CardSaleCityDto.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class AdditionalParamsDto
    {
        public string card_discount1;
        public string card_discount2;
        public string card_discount3;
        public string card_discount4;
        public string second_chance_discount;
    }
}
