/*
 * Synchronous command with no arguments and no result, run through Execute.
 */
namespace BB.Features.StaticDataCache
{
    public interface IStaticDataVerifyCommand
    {
        void Execute();
    }
}
