/*
 * Request body shared by the open and close calls: a session id plus pickCrabId.
 */
using BB.Features.Communication.Common.Model;
using Newtonsoft.Json;

namespace BB.Features.PickCrab.Lobby.Communication.Contract
{
    [JsonObject]
    internal class PickCrabRequest: AuthenticatedRequestBase
    {
	    public int pickCrabId;
    }
}
