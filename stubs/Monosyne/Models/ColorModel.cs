// Stand-in for the Monosyne game engine: a colour a node keeps as a model (the watermark colour of a text).
namespace Monosyne.Models
{
    public class ColorModel : AbstractModel
    {
        public Color Color { get; set; } = Color.White;
    }
}
