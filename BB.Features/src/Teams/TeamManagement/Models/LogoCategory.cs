/*
 * Holds a category id and the logo ids listed under it.
 */
namespace BB.Features.Teams.TeamManagement.Models
{
    internal class LogoCategory
    {
        public int CategoryId;
        public int[] LogoIds;
    }
}
