/*
 * Milestone congratulations component that places dish views at given positions and shows the
 * popup for a milestone id.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup
{
    internal interface IChefSpecialDishMilestoneCongratulationComponent
    {
        void AddDish(IChefMilestoneCongratulationsDishView dish, int position);

        Task ShowCongratulationPopupAsync(int milestoneId);
    }
}
