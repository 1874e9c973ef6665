/*
 * A synchronous command that takes no arguments and returns nothing.
 */
namespace BB.Features.Resources.Remote.Commands
{
    public interface ICleanDownloadsDirectoryCommand
    {
        void Execute();
    }
}
