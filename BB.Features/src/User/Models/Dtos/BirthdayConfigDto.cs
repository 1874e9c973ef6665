/*
 * Carries birthday input settings: two dates as strings and an age restriction number.
 */
namespace BB.Features.User.Models.Dtos
{
    public class BirthdayConfigDto
    {
        public string minDate;
        public string defaultDate;
        public int ageRestriction;
    }
}
