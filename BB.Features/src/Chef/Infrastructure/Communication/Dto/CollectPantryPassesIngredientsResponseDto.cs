/*
 * Collect response with no fields of its own; it returns the full chef state defined by
 * ChefResponseDtoBase.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class CollectPantryPassesIngredientsResponseDto : ChefResponseDtoBase
    {
    }
}
