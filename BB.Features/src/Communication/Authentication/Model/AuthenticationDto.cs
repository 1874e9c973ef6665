/*
 * Nested request payload: MobileOriginRequestData holds an invokeEvent whose only field is a url
 * string.
 */
using BB.Features.Communication.Authentication.LinkAccount;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Model
{
    public class MobileOriginRequestData
    {
        public InvokeEventRequestData invokeEvent;
    }

    public class InvokeEventRequestData
    {
        public string url;
    }
}
