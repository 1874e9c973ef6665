/*
 * Round state of the craft game: default, active or completed.
 */
namespace BB.Features.Craft.Common.Models
{
    internal enum CraftRoundState
    {
        Default,
        Active,
        Completed,
    }
}
