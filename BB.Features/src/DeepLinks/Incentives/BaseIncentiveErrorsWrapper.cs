/*
 * Maps numeric incentive error codes to a title and message pair for display. Any code that is not
 * in the table falls back to one shared generic error.
 */
using System.Collections.Generic;

namespace BB.Features.DeepLinks.Incentives
{
    internal class BaseIncentiveErrorsWrapper
    {
        private static readonly IncentiveErrorInfo DefaultIncentiveError =
            new IncentiveErrorInfo("Oops!", "Something went terribly wrong with this reward.");

        /// <summary>
        /// Codes missing from the table, such as 9005 or 9008, get DefaultIncentiveError. 9006 maps
        /// to that same instance, so it looks exactly like an unknown code. 9011 has an empty
        /// message, so only its title carries text.
        /// </summary>
        private static readonly Dictionary<int, IncentiveErrorInfo> IncentiveErrors = new Dictionary<int, IncentiveErrorInfo>
        {
            {9000, new IncentiveErrorInfo("All Gifts Collected", "You already accepted this gift!")},
            {9001, new IncentiveErrorInfo("Gift Not Available", "You are not eligible for this gift.")},
            {9002, new IncentiveErrorInfo("Offer Expired", "This offer has expired.")},
            {9003, new IncentiveErrorInfo("All Gifts Collected", "All available Gifts have been collected.")},
            {9004, new IncentiveErrorInfo("Offer Not Found", "This offer is not available.")},
            {9006, DefaultIncentiveError},
            {9007, new IncentiveErrorInfo("Gift Not Available", "You cannot collect your own reward.")},
            {9011, new IncentiveErrorInfo("FREE BINGO ROUND", string.Empty)}
        };

        /// <summary>
        /// The indexer never throws on an unknown id and never returns null, because it checks
        /// ContainsKey before indexing.
        /// </summary>
        public IncentiveErrorInfo this[int id] => IncentiveErrors.ContainsKey(id)
            ? IncentiveErrors[id]
            : DefaultIncentiveError;
    }
}
