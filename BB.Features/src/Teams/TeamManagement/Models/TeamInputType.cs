/*
 * Which team text input a value belongs to.
 */
namespace BB.Features.Teams.TeamManagement.Models
{
    internal enum TeamInputType
    {
        Name,
        Description,
    }
}
