/*
 * Special dish in a stamp card collection, with an integer state and an order.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto.SpecialDishStampCards
{
    internal class ChefSpecialDishDto
    {
        public int id;
        public bool wasCooked;
        public int state;
        public int order;
        public string name;
    }
}
