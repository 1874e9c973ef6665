/*
 * Turns a featured-system feature into a second-chance popup controller. CreateAsync returns an
 * empty result for features that lack the ShadowCardSecondChance trigger. Otherwise GetFeatureData
 * reads each component's JSON game config into a collection id and resolves its collection type
 * through the repository. BuildFeatureControllerAsync then passes the resulting model and the
 * feature to the controller factory. Bad or missing config throws FeatureDataInvalidException
 * rather than returning an empty result.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Quests.Features;
using BB.Features.SecondChance.Models;
using Core;
using Ioc;
using Newtonsoft.Json;

namespace BB.Features.SecondChance.FS
{
    internal class SecondChancePopupControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;
        private readonly ICollectionItemsDataRepository _collectionItemsDataRepository;

        public SecondChancePopupControllerFactory(IControllerFactory controllerFactory,
            ICollectionItemsDataRepository collectionItemsDataRepository)
        {
            _controllerFactory = controllerFactory;
            _collectionItemsDataRepository = collectionItemsDataRepository;
        }

        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(
            FeatureModel feature,
            IViewContext viewContext)
        {
            // An empty OperationResult tells the caller this factory does not handle the feature;
            // it is not an error.
            if (!feature.Events.Contains(EventTrigger.ShadowCardSecondChance))
            {
                return new OperationResult<FeatureControllerBase>();
            }

            var model = GetFeatureData(feature);
            var controller = await BuildFeatureControllerAsync(feature, viewContext, model);

            return new OperationResult<FeatureControllerBase>(controller);
        }

        private SecondChanceFeatureModel GetFeatureData(FeatureModel feature)
        {
            // A null or zero-length component array throws, so a second-chance model always has at
            // least one collection item.
            if (feature.Components == null || feature.Components.Length == 0)
            {
                throw new FeatureDataInvalidException("Components are empty");
            }
            
            var collectionItems = new System.Collections.Generic.List<SecondChanceCollectionItemInfo>();

            foreach (ComponentModel fc in feature.Components)
            {
                // Only the first GameConfig sub-component is used. A missing config, a JSON value
                // that deserializes to null, or a collectionId of 0 all throw, with the raw config
                // data, if any, in the message.
                GameConfigComponent config = fc.SubComponents.FirstOrDefault(x => 
                    x.Type == ComponentType.GameConfig) as GameConfigComponent;
                var data = config != null ? JsonConvert.DeserializeObject<SecondChanceCollectionData>(config.Data) : null;
                if (data == null || data.collectionId == default)
                {
                    throw new FeatureDataInvalidException("SecondChance feature has to have config component. Gotten: " + config?.Data);
                }

                // An id the repository does not know still yields an item, with its collection
                // type set to Standard. For example, component "item_a" with config
                // {"collectionId": 42} becomes item 42 named "item_a".
                var item = _collectionItemsDataRepository.GetCollectionItemInfo(data.collectionId);
                collectionItems.Add(new SecondChanceCollectionItemInfo
                {
                    CollectionItemId = data.collectionId,
                    ComponentName = fc.Name,
                    CollectionType = item?.City.CollectionType ?? City.Models.CollectionType.Standard
                });
            }

            return new SecondChanceFeatureModel { CollectionItems = collectionItems.ToArray() };
        }

        private Task<SecondChancePopupController> BuildFeatureControllerAsync(FeatureModel feature, IViewContext viewContext, SecondChanceFeatureModel secondChanceModel)
        {
            // The feature's own model travels with the second-chance model so the base controller
            // gets the feature data it is built from.
            var parameters = new SecondChancePopupController.Parameters(feature, secondChanceModel);
            return _controllerFactory
                .CreateEx<SecondChancePopupController, SecondChancePopupController.Parameters>(parameters)
                .WithContext(viewContext)
                .BuildAsync();
        }
    }
}
