/*
 * Owned ingredient: amount, a new flag, a nullable expiration as a raw long, and a featured flag.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class UserIngredientDto
    {
        public int id;
        public int amount;
        public bool isNew;
        public long? expirationDate;
        public bool isFeatured;
    }
}
