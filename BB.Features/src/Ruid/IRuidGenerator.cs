/*
 * Declares building a Ruid string from a user id, an endpoint and a request number.
 */
namespace BB.Features.Ruid
{
    public interface IRuidGenerator
    {
        string Generate(int userId, string endPoint, int requestNumber);
    }
}
