
/*
 * Server payload envelope placed inside the signed response wrapper.
 */
namespace BB.Features.Communication.Common.Model
{
    public class ServerResponse<TData> : SignedResponse<ServerPayload<TData>>
    {
    }
}
