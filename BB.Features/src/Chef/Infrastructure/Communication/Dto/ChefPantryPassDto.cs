/*
 * Pantry pass: id, amount, end time as a long, and a duration in seconds.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefPantryPassDto
    {
        public string id;
        public int amount;
        public long endTime;
        public int secondsDuration;
    }
    
}
