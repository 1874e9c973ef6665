/*
 * Account states run from 1 to 3, and OK, ACTIVE and CanBeMerged are aliases that share those
 * values.
 */
namespace BB.Features.Communication.Authentication.Model
{
    public enum AccountStatus
    {
        Authenticated = 1,
        MergeExisting = 2,
        MergeNew = 3,
        OK = Authenticated,
        ACTIVE = Authenticated,
        CanBeMerged = MergeExisting
    }
}
