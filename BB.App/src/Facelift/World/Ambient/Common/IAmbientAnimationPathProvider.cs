/*
 * Declares one mapping from an asset string to an animation path string.
 */
namespace BB.App.Facelift.World.Ambient.Common
{
    public interface IAmbientAnimationPathProvider
    {
        string GetAnimationPath(string asset);
    }
}
