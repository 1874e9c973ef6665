/*
 * Exposes one flag for whether the save-up elite UI is enabled.
 */
namespace BB.Features.SaveUpGame.Common
{
    public interface ISaveUpSettings
    {
        bool IsEliteUiEnabled { get; }
    }
}
