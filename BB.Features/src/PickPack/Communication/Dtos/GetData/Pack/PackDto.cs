/*
 * Pack definition. Its purchase type decides whether progress is used.
 */
namespace BB.Features.PickPack.Communication.Dtos.GetData.Pack
{
    internal class PackDto
    {
        public int id;
        public PackPurchaseType purchaseType;
        public int price;
        public PackPromoDto[] promos;
    }
}
