/*
 * Immutable discount flags for one bundle, with value equality over IsSale, IsFreeRound and Sale,
 * so equal fields give equal hashes.
 */
namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    /// <summary>
    /// Represents all possible bundle discounts.
    /// </summary>
    internal class BundleDiscount
    {
        public BundleDiscount(bool isSale, bool isFreeRound, int sale)
        {
            IsSale = isSale;
            IsFreeRound = isFreeRound;
            Sale = sale;
        }

        /// <summary>
        /// <value>Indicates is bundle on sale.</value>
        /// </summary>
        public bool IsSale { get; }

        /// <summary>
        /// <value>Indicates is free round for bundle.</value>
        /// </summary>
        public bool IsFreeRound { get; }

        /// <summary>
        /// <value>Amount of % to sale.</value>
        /// </summary>
        public int Sale { get; }

        public override bool Equals(object obj)
        {
            if (!(obj is BundleDiscount bundleDiscount))
                return false;

            return IsSale == bundleDiscount.IsSale
                && IsFreeRound == bundleDiscount.IsFreeRound
                && Sale == bundleDiscount.Sale;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is XORed into the running value, which is then multiplied by 397,
                // starting from 17 * 397; unchecked lets overflow wrap instead of throwing.
                var hashCode = 17 * 397;
                hashCode = (hashCode ^ IsSale.GetHashCode()) * 397;
                hashCode = (hashCode ^ IsFreeRound.GetHashCode()) * 397;
                hashCode = hashCode ^ Sale.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Returns a new no-discount instance on each call: no sale, no free round, 0%.
        /// </summary>
        public static BundleDiscount GetBundleDiscount() => new BundleDiscount(false, false, 0);
    }
}
