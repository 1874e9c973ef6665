/*
 * Wraps the opaque discount context from the boost data, which the converter shares across one
 * mode's bundles.
 */
namespace BB.Bingo.RoomModules.CardDiscount.Common.Models
{
    internal class BundleDiscountContextModel
    {
        public BundleDiscountContextModel(object bundleDiscountContext)
        {
            BundleDiscountContext = bundleDiscountContext;
        }

        public object BundleDiscountContext { get; }
    }
}
