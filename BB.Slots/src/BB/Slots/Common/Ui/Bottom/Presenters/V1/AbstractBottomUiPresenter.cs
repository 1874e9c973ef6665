/*
 * Base for bottom-bar presenters built on a container node: it adds the IBottomUiPresenter
 * contract to AbstractUiPresenter, leaves UpdateState and Dispose to subclasses, and exposes the
 * container typed as ContainerNode.
 */
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    public abstract class AbstractBottomUiPresenter<T> : AbstractUiPresenter<T>, IBottomUiPresenter
        where T : ContainerNode
    {
        public abstract void UpdateState(BottomUiState state);

        protected AbstractBottomUiPresenter(T container, IColorDataProvider colorData)
            : base(container, colorData)
        {

        }

        public abstract void Dispose();

        protected ContainerNode ContainerNode => Container;
    }
}
