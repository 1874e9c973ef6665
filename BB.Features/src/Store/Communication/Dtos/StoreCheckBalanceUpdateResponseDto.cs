/*
 * Balance update response whose Timestamp setter also stamps the nested store balance.
 */
using System;
using BB.Features.Communication;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreCheckBalanceUpdateResponseDto : INeedTimestamp
    {
        DateTime _timestamp;

        public StoreBalanceDto store_balance;

        public DateTime Timestamp
        {
            get => _timestamp;
            set
            {
                // Only a balance already set when Timestamp is assigned receives the value, and a
                // null one leaves just the local field set.
                if (store_balance != null)
                {
                    store_balance.Timestamp = value;
                }

                _timestamp = value;
            }
        }
    }
}
