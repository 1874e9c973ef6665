/*
 * Names the skin asset for the store view. BaseTemplate is the converter's default when no
 * skin_source arrives.
 */
namespace BB.Features.Store.Models
{
    public class StoreSkinModel
    {
        public const string BaseTemplate = "base_template";

        public StoreSkinModel(string asset) => Asset = asset;

        public readonly string Asset;
    }
}
