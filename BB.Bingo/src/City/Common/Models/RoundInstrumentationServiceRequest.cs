/*
 * Messaging request whose only field is the id of a round.
 */
using BB.Messaging;

namespace BB.Bingo.City.Common.Models
{
    public class RoundInstrumentationServiceRequest : MessagingServiceRequest
    {
        #region Fields

        public string round_id;

        #endregion
    }
}
