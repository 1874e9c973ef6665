/*
 * Background view switching between bonus and regular spins. Both take a JackpotEligibility, and
 * the bonus switch also takes an int bonusType.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Dto.Machine;

namespace BB.Slots.Common.Views
{
    public interface IBackgroundView : ISlotCityView
    {
        void SwitchToBonusSpins(JackpotEligibility eligibility, int bonusType);
        void SwitchToRegularSpins(JackpotEligibility eligibility);
    }
}
