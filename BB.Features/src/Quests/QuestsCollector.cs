/*
 * Turns each quest DTO from a server response into a model and validates it. Valid models are
 * stored in the quests repository, and each invalid one is reported as an error. Invalid quests
 * are dropped rather than stopping the batch. The repository write happens once per response,
 * followed by a single QuestsUpdated event.
 */
using System.Collections.Generic;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.User.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models;
using BB.Features.Quests.Common;
using BB.Features.Quests.Models;
using DynamicConfig;

namespace BB.Features.Quests
{
    public class QuestsCollector : IRequestCollector<QuestDto>
    {
        /// <summary>
        /// Error id sent with every invalid-quest report from this collector.
        /// </summary>
        private const int QuestDataIsInvalidErrorId = 16601;

        private readonly IDynamicConfig _dynamicConfig;
        private readonly IQuestDtoConverter _questDtoConverter;
        private readonly IQuestDataValidator _questDataValidator;
        private readonly IQuestsRepository _questsRepository;
        private readonly QuestsEventAggregator _eventAggregator;
        private readonly IErrorHandler _errorHandler;

        public QuestsCollector(IDynamicConfig dynamicConfig,
            IQuestDtoConverter questDtoConverter,
            IQuestDataValidator questDataValidator,
            IQuestsRepository questsRepository,
            QuestsEventAggregator eventAggregator,
            IErrorHandler errorHandler)
        {
            _dynamicConfig = dynamicConfig;
            _questDtoConverter = questDtoConverter;
            _questDataValidator = questDataValidator;
            _questsRepository = questsRepository;
            _eventAggregator = eventAggregator;
            _errorHandler = errorHandler;
        }

        public void Collect(IDataEnumerator<QuestDto> questsDtos)
        {
            // Read on every response, so a config change takes effect at the next collected batch.
            // Its meaning is passed through to the repository's Add.
            var needCleanup = _dynamicConfig.Get<bool>("quest_flow:need_cleanup_quests_by_each_response");
            var collection = new List<QuestModel>();

            foreach (var dto in questsDtos.Enumerate())
            {
                var questModel = _questDtoConverter.Convert(dto);
                var validationResult = _questDataValidator.Validate(questModel);

                // An invalid quest is only reported; its message carries the validator's reason
                // and the converted model's id.
                if (!validationResult.Result)
                {
                    var message = $"Reason: {validationResult.FailReason}. QuestId: {questModel.Id}.";
                    _errorHandler.Handle(new ReportableError(QuestDataIsInvalidErrorId, message));
                }
                else
                {
                    collection.Add(questModel);
                }
            }

            // Runs even if every quest was invalid or the response was empty, so an empty list
            // still reaches the repository with the cleanup flag and subscribers are still
            // notified.
            _questsRepository.Add(collection, needCleanup);
            _eventAggregator.QuestsUpdated.Raise();
        }
    }
}
