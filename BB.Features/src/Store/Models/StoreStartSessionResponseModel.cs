/*
 * Pairs the store content model with its view configuration. Both are fixed at construction.
 */
namespace BB.Features.Store.Models
{
    internal class StoreStartSessionResponseModel
    {
        public StoreStartSessionResponseModel(
            StoreModel storeModel,
            StoreViewConfigModel storeViewConfigModel)
        {
            StoreModel = storeModel;
            StoreViewConfigModel = storeViewConfigModel;
        }

        public readonly StoreModel StoreModel;
        public readonly StoreViewConfigModel StoreViewConfigModel;
    }
}
