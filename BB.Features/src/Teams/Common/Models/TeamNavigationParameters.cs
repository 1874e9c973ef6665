/*
 * Empty base type for navigation parameters; subclasses add the data for a specific target.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamNavigationParameters
    {
    }
}
