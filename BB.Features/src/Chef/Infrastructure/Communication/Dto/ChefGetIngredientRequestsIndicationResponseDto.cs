/*
 * Flag telling whether new ingredient requests are available.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetIngredientRequestsIndicationResponseDto
    {
        public bool isNewRequestsAvailable;
    }
}
