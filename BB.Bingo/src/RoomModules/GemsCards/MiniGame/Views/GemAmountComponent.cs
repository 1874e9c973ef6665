/*
 * Writes an integer gem amount, comma separated, into the tf_gems_amount text node once, when the
 * component is constructed.
 */
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public class GemAmountComponent : IGemAmountComponent
    {
        public GemAmountComponent(AbstractNode rootNode, int value)
        {
            rootNode.FindById<AbstractTextRendererNode>("tf_gems_amount")
                .SetText(value.ToCommaSeparatedString());
        }
    }
}
