/*
 * Authenticated request to grant a gift, naming the feature and its component, with free-form
 * context in a string-keyed dictionary.
 */
using System.Collections.Generic;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.User.Model
{
    public class GrantingGiftRequest : AuthenticatedRequestBase
    {
        public Dictionary<string, object> giftContext;
        public ulong featureComponentId;
        public string featureId;
    }
}
