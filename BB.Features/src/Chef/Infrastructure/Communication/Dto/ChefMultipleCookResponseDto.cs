/*
 * Multiple cook reply: a full cook reply plus the cooked count.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefMultipleCookResponseDto : ChefCookResponseDto
    {
        public int cookedAmount;
    }
}
