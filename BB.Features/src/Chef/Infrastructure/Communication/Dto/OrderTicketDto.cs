/*
 * Order ticket: dish id and name, reward, cook state and promo.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class OrderTicketDto
    {
        public CookStateDto cookState;
        public string dishName;
        public int dishId;
        public int reward;
        public DishPromoDto promo;
    }
}
