/*
 * Dish state: id, name, amount to cook, and cooked and locked flags.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefDishDto
    {
        public int id;
        public string name;
        public int amountToCook;
        public bool wasCooked;
        public bool isLocked;
    }
}
