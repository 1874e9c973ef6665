/*
 * A spin mode that also carries a settable integer bonus type.
 */
namespace BB.Slots.Common.Data
{
    public interface IBonusSpinMode : ISpinMode
    {
        int BonusType { get; }
        void SetBonusType(int bonusType);
    }
}
