/*
 * City selection request body: the city, the optional join user, the join source, the source UUID
 * and the session id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.City.Model
{
    public class SelectRoomRequest : AuthenticatedRequestBase
    {
        public int city_id;
        public string user_id;
        public string join_source;
        public string source_uuid;
    }
}
