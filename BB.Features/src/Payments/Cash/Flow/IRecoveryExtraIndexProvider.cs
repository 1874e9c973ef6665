/*
 * Declares one method that returns an integer index.
 */
namespace BB.Features.Payments.Cash.Flow
{
    public interface IRecoveryExtraIndexProvider
    {
        int GetIndex();
    }
}
