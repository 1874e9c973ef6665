/*
 * OneRewardService treats this exception type as an expected failure and logs and swallows it; it
 * rethrows any other exception type.
 */
namespace BB.Features.OneReward
{
    using System;
    
    public class OneRewardException : Exception
    {
        public OneRewardException()
        {
        }

        public OneRewardException(string message) : base(message)
        {
        }

        public OneRewardException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
