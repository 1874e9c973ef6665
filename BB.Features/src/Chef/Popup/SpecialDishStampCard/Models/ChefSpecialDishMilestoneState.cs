/*
 * Milestone states numbered from one, so the zero default matches no named state.
 */
namespace BB.Features.Chef.Popup.SpecialDishStampCard.Models
{
    internal enum ChefSpecialDishMilestoneState
    {
        Active = 1,
        Completed = 2,
        Locked = 3
    }
}
