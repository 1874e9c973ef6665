/*
 * Pairs a promo type with its payload, and the type selects the factory.
 */
namespace BB.Features.PickPack.Communication.Dtos.GetData.Pack
{
    internal class PackPromoDto
    {
        public PackPromoType type;
        public PackPromoDataDto data;
    }
}
