/*
 * Turns a check-updates response into notifications. Process raises Changed first, then handles
 * pending results, then refunds, always in that order. When the response carries pending results,
 * only the first is converted, stored in the shared round pending data holder and passed to
 * PendingResultReceived. The response is also read as a reward enumerator. After nulls are
 * dropped, RefundReceived fires once if at least one reward has the Refund event id, however many
 * such rewards there are.
 */
using System;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.EndRound.Converters;
using BB.Features.Communication.EndRound.Model;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Model;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.CityDisconnect
{
    public class BingoPendingResultUpdateProcessor : ICheckUpdatesResponseProcessor, IRoundResultEventProducer, IRefundEventProducer
    {
        private readonly IRoundPendingDataHolder _roundPendingDataHolder;
        
        /// <summary>
        /// Each event starts with an empty handler, so invoking it with no subscribers does not
        /// throw.
        /// </summary>
        public event Action Changed = () => { };
        public event Action RefundReceived = () => { };
        public event Action<PendingResultModel> PendingResultReceived = (a) => { };

        public BingoPendingResultUpdateProcessor(IRoundPendingDataHolder roundPendingDataHolder)
        {
            _roundPendingDataHolder = roundPendingDataHolder;
        }

        public void Process(CheckUpdatesResponse response)
        {
            Changed();
            
            ProcessPendingResults(response);
            
            ProcessRefundRewards(response);
        }

        private void ProcessPendingResults(CheckUpdatesResponse response)
        {
            if (!response.pending_results.IsNullOrEmpty())
            {
                _roundPendingDataHolder.PendingResultModel = response.pending_results.First().ToModel();

                PendingResultReceived(_roundPendingDataHolder.PendingResultModel);
            }
        }
        
        private void ProcessRefundRewards(IDataEnumerator<RewardDto> enumerator)
        {
            var rewards = enumerator.Enumerate().Where(x => x != null).ToArray();
            
            if (!rewards.IsNullOrEmpty())
            {
                if (rewards.Count(r => r.event_id == RewardEvent.Refund) > 0)
                {
                    RefundReceived();
                }
            }
        }
    }
}
