/*
 * Creates the root world view; takes no arguments.
 */
namespace BB.App.Facelift.World.Views
{
    public interface IWorldViewFactory
    {
        IWorldView CreateWorld();
    }
}
