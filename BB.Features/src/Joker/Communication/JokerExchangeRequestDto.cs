using BB.Features.Communication.Common.Model;

namespace BB.Features.Joker.Communication
{
    /// <summary>
    /// Field names use snake_case because they are the server's wire names.
    /// </summary>
    internal class JokerExchangeRequestDto : AuthenticatedRequestBase
    {
        // ReSharper disable once InconsistentNaming
        public int item_id;
        // ReSharper disable once InconsistentNaming
        public int feature_id;
        // ReSharper disable once InconsistentNaming
        public int feature_uid;
    }
}
