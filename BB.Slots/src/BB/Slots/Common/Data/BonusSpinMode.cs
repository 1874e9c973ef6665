/*
 * Spin mode that also carries a bonus type integer, written by SetBonusType and read back through
 * BonusType.
 */
namespace BB.Slots.Common.Data
{
    internal class BonusSpinMode : SpinMode, IBonusSpinMode
    {
        private int _bonusType;

        public int BonusType => _bonusType;

        public void SetBonusType(int bonusType)
        {
            _bonusType = bonusType;
        }
    }
}
