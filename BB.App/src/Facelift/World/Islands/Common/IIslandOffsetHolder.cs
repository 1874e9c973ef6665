/*
 * Declares a settable int Index and float Offset, plus a parameterless Resolve.
 */
namespace BB.App.Facelift.World.Islands.Common
{
    public interface IIslandOffsetHolder
    {
        int Index { get; set; }
        float Offset { get; set; }

        void Resolve();
    }
}
