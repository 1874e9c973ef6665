/*
 * Outcome of the rally congratulations popup; Undefined is 0 and therefore the default value.
 */
namespace BB.Features.InviteFriends.Views
{
    public enum RallyCongratulationsResult
    {
        Undefined,
        Collect,
        CollectAndRallyMore
    }
}
