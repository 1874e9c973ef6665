/*
 * Decides whether a quest can be shown. City-related quests pass only when their city exists in
 * the cities repository and is available. Other quests are checked as layout quests, step by step.
 * The first failed check logs a warning and returns a negative result with its reason. A layout
 * quest with an invalid modes configuration still passes, with only an error logged.
 */
using BB.Features.City;
using BB.Features.Quests.Models;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using ContentSystem;
using RemoteResources;
using XLog;

namespace BB.Features.Quests.Common
{
    public class QuestDataValidator : IQuestDataValidator
    {
        private readonly ICitiesRepository _citiesRepository;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;
        private readonly IQuestTilePathResolver _pathResolver;
        
        private static readonly Logger Log = LogManager.Default.GetLogger("QuestDataValidator");

        public QuestDataValidator(ICitiesRepository citiesRepository, RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
            IQuestTilePathResolver pathResolver)
        {
            _citiesRepository = citiesRepository;
            _bundleRepository = bundleRepository;
            _pathResolver = pathResolver;
        }

        public QuestValidationResult Validate(QuestModel model)
        {
            if (!model.Layout.IsCityRelatedModel)
            {
                return ValidateLayoutQuest(model);
            }

            return ValidateCityRelatedQuest(model);
        }

        private QuestValidationResult ValidateCityRelatedQuest(QuestModel model)
        {
            // Contains is checked first, so Get is only called for a city id the repository knows.
            if (_citiesRepository.Contains(model.CityId) && _citiesRepository.Get(model.CityId).IsAvailable)
            {
                return new QuestValidationResult(true, string.Empty);
            }

            var failMsg = $"The quest has an incorrect city_id: {model.CityId}";
            Log.Warn($"Quest cannot be shown because: {failMsg}. Quest id {model.Id}");
            return new QuestValidationResult(false, failMsg);
        }

        /// <summary>
        /// Checks run in a fixed order: asset present, its bundle known, deep-link action set, max
        /// displayed modes supported. The asset check must come first because the bundle key is
        /// derived from the asset.
        /// </summary>
        private QuestValidationResult ValidateLayoutQuest(QuestModel model)
        {
            if (model.Layout.Asset.IsNullOrEmpty())
            {
                string failMsg = $"The quest has an empty layout_data.asset";
                Log.Warn($"Quest cannot be shown because: {failMsg}. QuestId: {model.Id}");
                return new QuestValidationResult(false, failMsg);
            }

            // The bundle key is the folder of the resolved tile path, so assets in the same folder
            // map to the same bundle entry.
            string bundleKey = PathUtils.GetFolderPath(_pathResolver.Resolve(model.Layout.Asset));
            if (_bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleKey) == null)
            {
                string failMsg = $"The quest has layout_data.asset which doesn't contained in resources' map of the client. Layout: {model.Layout.Asset}";
                Log.Warn($"Quest cannot be shown because: {failMsg}. QuestId: {model.Id}");
                return new QuestValidationResult(false, failMsg);
            }

            if (model.Layout.LinkAction == null)
            {
                string failMsg = $"The quest has an empty layout_data.action_deeplink";
                Log.Warn($"Quest cannot be shown because: {failMsg}. QuestId: {model.Id}");
                return new QuestValidationResult(false, failMsg);
            }
            
            // MaxDisplayedModes must be one of the values in SupportedMaxDisplayedModesAmount; any
            // other amount rejects the quest.
            if(model.Layout.MaxDisplayedModes.NotIn(QuestsConstants.SupportedMaxDisplayedModesAmount))
            {
                string failMsg = $"The quest has unsupported max displayed modes amount";
                Log.Warn($"Quest cannot be shown because: {failMsg}. QuestId: {model.Id}");
                return new QuestValidationResult(false, failMsg);
            }

            // This is not a rejection: the quest is still returned as valid and is only logged at
            // error level.
            if (model.HasInvalidModesConfiguration())
            {
                Log.Error($"Quest will be shown with invalid data. Quest has no modes to show. QuestId: {model.Id}");
            }

            return new QuestValidationResult(true, string.Empty);
        }
    }
}
