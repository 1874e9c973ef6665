// Stand-in for the Monosyne game engine: a colour a node keeps for one of its parts (a text's watermark).
namespace Monosyne.Scene.V3
{
    public class ColorHolder
    {
        public Color Color { get; set; }
    }
}
