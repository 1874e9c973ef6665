/*
 * Exposes a user id as an int, the type that IRuidGenerator.Generate takes.
 */
namespace BB.Features.Ruid
{
    public interface IUserIdProvider
    {
        int UserId { get; }
    }
}
