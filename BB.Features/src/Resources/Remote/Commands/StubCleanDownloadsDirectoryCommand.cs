/*
 * Implements the clean-downloads command with an Execute that does nothing.
 */
namespace BB.Features.Resources.Remote.Commands
{
    public sealed class StubCleanDownloadsDirectoryCommand : ICleanDownloadsDirectoryCommand
    {
        public void Execute()
        {
        }
    }
}
