/*
 * Reply to UserProfileApi.GetProfileAsync, on top of the GatewayZuulErrorResponse error fields.
 * Profile values arrive as strings, including birthday and avatar data, and email is split into
 * current, pending and verified forms. The two bools tell whether the name is still one of the
 * default names, and defaultFacebookFirstName holds a default first name string.
 */
using BB.Features.Zuul;
using Core.Http;
using Monosyne.Net.Http;
using Monosyne.Threads.Extensions;
using XLog;
using BB.Features.Communication.Converters;
using Newtonsoft.Json;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;

namespace BB.Features.Communication.User.Model
{
    public class GetUserProfileResponse : GatewayZuulErrorResponse
    {
        public string name;
        public string birthday;
        public string gender;
        public string avatarType;
        public string avatarId;
        
        public string flag;
        public string email;
        public string pendingEmail;
        public string verifiedEmail;

        public string accessLevel;
        
        public bool isUserDefaultGuestName;
        public bool isUserDefaultAppleName;
        public string defaultFacebookFirstName;
    }
}
