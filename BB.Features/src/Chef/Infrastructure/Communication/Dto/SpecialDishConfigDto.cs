/*
 * Special dish config: a dish config plus an end time and a donations flag.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class SpecialDishConfigDto : DishConfigDto
    {
        public long endTime;
        public bool withDonations;
    }
}
