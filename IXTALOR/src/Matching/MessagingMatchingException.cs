/*
 * Exception thrown by the matching API. Alongside the message and an optional inner exception, it
 * keeps the raw reply text and the parsed response, either of which may be null.
 */
using System;

namespace IXTALOR.Matching
{
    public class MessagingMatchingException : CommunicationException
    {
        private readonly string _responseString;
        private readonly MessagingMatchResponse _response;

        public MessagingMatchingException(string message, string responseString, MessagingMatchResponse response) : base(message)
        {
            _responseString = responseString;
            _response = response;
        }

        public MessagingMatchingException(string message, string responseString, MessagingMatchResponse response, Exception innerException) : base(message, innerException)
        {
            _responseString = responseString;
            _response = response;
        }
    }
}
