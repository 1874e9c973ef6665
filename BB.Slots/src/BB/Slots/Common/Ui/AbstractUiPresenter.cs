/*
 * Base for presenters that hold a typed container node and colour data; AdjustNode applies the
 * colour for an id through UiColoringUtils, and Adjust is an empty hook for subclasses.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui
{
    public class AbstractUiPresenter<TNode> where TNode : ContainerNode
    {
        protected readonly IColorDataProvider ColorData;

        protected AbstractUiPresenter(TNode container, IColorDataProvider colorData)
        {
            ColorData = colorData;
            Container = container;
        }

        protected TNode Container { get; }

        public virtual void Adjust()
        {

        }

        protected void AdjustNode(ColorCorrectionNode node, string colorNodeId)
        {
            UiColoringUtils.AdjustNode(ColorData, node, colorNodeId);
        }
    }
}
