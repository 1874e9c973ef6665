/*
 * Maps the collection-failure codes to a personalised gift-not-sent message built from the
 * recipient's name and the reward's name.
 */
namespace BB.Features.DeepLinks.Incentives
{
    internal class IncentiveCollectionErrorsWrapper
    {
        /// <summary>
        /// Null names concatenate as empty text; e.g. code 9010 with reward "Star" reads
        /// "&lt;user&gt; didn't receive the Star item because someone already gifted them one.";
        /// unknown codes give an empty string.
        /// </summary>
        public string GetIncentiveErrorInfo(int errorCode, string userName, string rewardName)
        {
            switch (errorCode)
            {
                case 9008: return userName + " didn't receive the " + rewardName + " item because you currently don't own enough to gift this item.";
                case 9010: return userName + " didn't receive the " + rewardName + " item because someone already gifted them one.";
                case 9009: return "Sorry, you cannot send yourself " + rewardName + ".";
                case 9014: return rewardName + " ingredient has not been sent because " + userName + " has reached the receiving limit for this time.";
                default: return string.Empty;
            }
        }
    }
}
