/*
 * Maps city ids in both directions, incoming and outgoing.
 */
namespace BB.Features.City
{
    public interface ICityMapper
    {
        int MapIncomingId(int cityId);

        int MapOutgoingId(int cityId);
    }
}
