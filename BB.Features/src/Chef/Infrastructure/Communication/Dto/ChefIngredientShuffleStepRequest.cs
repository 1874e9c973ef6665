/*
 * Shuffle step request naming a staged chest uuid and a step number.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefIngredientShuffleStepRequest : ChefRequestDtoBase
    {
        public string stagedChestUuid;
        public int stepNumber;
    }
}
