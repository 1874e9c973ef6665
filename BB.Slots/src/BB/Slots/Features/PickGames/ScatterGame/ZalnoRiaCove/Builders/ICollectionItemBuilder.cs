/*
 * Contract for building a collection item node by id and size, with outline color and size set
 * beforehand through chainable WithOutline.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Builders
{
    internal interface ICollectionItemBuilder
    {
        ICollectionItemBuilder WithOutline(Color outlineColor, int outlineSize);
        AbstractNode Build(int itemId, Size size);
    }
}
