/*
 * Pack progress entry, matched to its pack definition by id.
 */
namespace BB.Features.PickPack.Communication.Dtos.GetData.Pack
{
    internal class PackProgressDto
    {
        public int id;
        public int current;
        public int readyForPurchasePacks;
    }
}
