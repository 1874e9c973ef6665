/*
 * Outcomes of the city ticket popup; PlayNow is 0, the enum's default value.
 */
namespace BB.Features.CityTickets.Views
{
    public enum CityTicketResult
    {
        PlayNow,
        PlayLater
    }
}
