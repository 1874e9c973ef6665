// Stand-in for the Monosyne game engine: the sorting layers a node is made on (the int a node's constructor takes).
namespace Monosyne.Scene.V3
{
    public static class RenderPriority
    {
        public const int Background = 0;
        public const int Content = 1;
        public const int Description = 2;
    }
}
