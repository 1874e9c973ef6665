/*
 * Applies free-round reward changes to the repository and announces new ones. A positive amount is
 * stored and raises Added. A negative amount removes the stored round with the same item id and
 * InventoryRoundId. Zero does nothing, and removals never raise Added.
 */
using System;
using BB.Features.Communication.User;
using BB.Features.Communication.User.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.CityFreeRounds
{
    public class BingoRoundsDispatcher : IBingoRoundsEventDispatcher, IBingoRoundsEventsProducer
    {
        private readonly IFreeRoundsRepository _roundsRepository;
        /// <summary>
        /// Starts with an empty handler so Give can raise Added without checking for subscribers.
        /// </summary>
        public event Action<RewardModel> Added = (a) => { };

        public BingoRoundsDispatcher(IFreeRoundsRepository freeRoundsRepository)
        {
            _roundsRepository = freeRoundsRepository;
        }

        public void Give(RewardModel model)
        {
            if (model.Amount > 0)
            {
                _roundsRepository.Add(model);
                Added(model);
                return;
            }

            if (model.Amount < 0)
            {
                _roundsRepository.TryRemove(model.ItemId, model.Options.InventoryRoundId);
            }
        }
    }
}
