/*
 * Creates the quest-complete controller for a featured-system feature. CreateAsync accepts only a
 * feature triggered by QuestCompletionDelivery whose asset is "PopupQuestComplete", and returns an
 * empty result for any other feature. For a match, it reads the quest from the JSON of the
 * GameConfig component, converts it to a QuestModel, and builds the controller with the
 * quest-complete API-call handler attached. Missing or invalid quest data throws
 * FeatureDataInvalidException instead of returning an empty result.
 */
using Core;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Quests.Controllers;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.Quests.Features
{
    public class QuestCompleteFeatureControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;
        private readonly IQuestDtoConverter _questDtoConverter;
        private readonly IQuestCompleteApiCallActionHandler _questCompleteActionHandler;

        public QuestCompleteFeatureControllerFactory(IControllerFactory controllerFactory,
            IQuestCompleteApiCallActionHandler questCompleteActionHandler,
            IQuestDtoConverter questDtoConverter)
        {
            _controllerFactory = controllerFactory;
            _questCompleteActionHandler = questCompleteActionHandler;
            _questDtoConverter = questDtoConverter;
        }

        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature,
            IViewContext viewContext)
        {
            if (!feature.Events.Contains(EventTrigger.QuestCompletionDelivery) ||
                feature.Asset != "PopupQuestComplete") return new OperationResult<FeatureControllerBase>();
           
            var questModel = GetFeatureData(feature);
            var featureController = await BuildFeatureControllerAsync(feature, viewContext, questModel);
            return new OperationResult<FeatureControllerBase>(featureController);
        }
        
        /// <summary>
        /// Only the first GameConfig component is read. The exception is thrown in any of three
        /// cases: that component is missing, it is not a GameConfigComponent, or its JSON has no
        /// quest_data. When no such component exists, the exception message carries no data.
        /// </summary>
        private Models.QuestModel GetFeatureData(FeatureModel feature)
        {
            var componentModel = feature.Components.FirstOrDefault(x => x.Type == ComponentType.GameConfig);

            var gameConfigComponent = componentModel as GameConfigComponent;

            var featureData = gameConfigComponent == null
                ? null
                : JsonConvert.DeserializeObject<QuestCompleteFeatureData>(gameConfigComponent.Data);

            if (featureData?.quest_data == null)
                throw new FeatureDataInvalidException($"{gameConfigComponent?.Data}");

            return _questDtoConverter.Convert(featureData.quest_data);
        }

        private Task<Controllers.QuestCompleteController> BuildFeatureControllerAsync(FeatureModel feature,
            IViewContext viewContext, Models.QuestModel data)
        {
            // The quest-complete API-call handler is the only custom action handler given to the
            // controller.
            var actionsHandlers = new IComponentActionHandler[]
            {
                    _questCompleteActionHandler
            };

            var controllerParameters = new QuestCompleteControllerParameters(feature, data)
            {
                CustomHandlers = actionsHandlers
            };

            // Binds the controller to the caller's view context before it is built asynchronously.
            var builder = _controllerFactory
                .CreateEx<Controllers.QuestCompleteController, QuestCompleteControllerParameters>(
                    controllerParameters).WithContext(viewContext);

            return builder.BuildAsync();
        }
    }
}
