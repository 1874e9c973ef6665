/*
 * Names the skin asset for the store view.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class StoreSkinDto
    {
        public string asset;
    }
}
