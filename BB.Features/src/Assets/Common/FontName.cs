/*
 * Font identifiers with explicit values, passed with FontType to the common fonts lookup.
 */
namespace BB.Features.Assets.Common
{
    public enum FontName
    {
        /// <summary>
        /// Undefined is zero, so an unset FontName field defaults to it.
        /// </summary>
        Undefined = 0,

        MemphisBold = 1,
        AvenirBlack = 2,
        LithosProBlack = 3,
        Arial = 4,
        Helvetica = 5,
        HelveticaBlack = 6,
        HelveticaMedium = 7,
        HelveticaHeavy = 8,
        Impact = 9,
        Lobster = 10
    }
}
