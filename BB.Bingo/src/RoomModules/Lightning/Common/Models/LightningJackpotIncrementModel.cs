/*
 * Read-only jackpot increment for one bundle id: the base value plus a static and a dynamic promo
 * value, all fixed at construction.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningJackpotIncrementModel
    {
        public readonly int BundleId;
        public readonly int Value;
        public readonly int StaticPromoValue;
        public readonly int DynamicPromoValue;

        public LightningJackpotIncrementModel(int bundleId, int value, int staticPromoValue, int dynamicPromoValue)
        {
            BundleId = bundleId;
            Value = value;
            StaticPromoValue = staticPromoValue;
            DynamicPromoValue = dynamicPromoValue;
        }
    }
}
