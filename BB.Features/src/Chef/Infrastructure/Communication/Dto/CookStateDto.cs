/*
 * Cook state as a type string, together with a missing-ingredient record.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class CookStateDto
    {
        public string type;
        public MissingIngredientDto missingIngredient;
    }
}
