/*
 * Authenticated request setting an access level for one game component id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.User.Model
{
    public class UpdatePrivacyRequest : AuthenticatedRequestBase
    {
        public int game_component_id;
        public int access_level;
    }
}
