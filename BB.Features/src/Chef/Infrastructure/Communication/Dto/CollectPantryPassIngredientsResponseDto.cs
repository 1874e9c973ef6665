namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    /// <summary>
    /// Equal to <seealso cref="ChefResponseDtoBase"/>
    /// </summary>
    internal class CollectPantryPassIngredientsResponseDto : ChefResponseDtoBase
    {
    }
}
