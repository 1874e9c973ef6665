/*
 * Base for V1 top-UI presenters: it passes the container and color data to AbstractUiPresenter and
 * leaves UpdateState and Dispose to each subclass.
 */
using BB.Slots.Common.Ui.Top.Presenters.Common;
using BB.Slots.Common.Ui.Top.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.V1
{
    public abstract class AbstractTopUiV1Presenter <T> : AbstractUiPresenter<T>, ITopUiPresenter where T : ContainerNode
    {
        protected ContainerNode ContainerNode => (ContainerNode) Container;

        protected AbstractTopUiV1Presenter(T container, IColorDataProvider colorData) : base(container, colorData)
        {
        }

        public abstract void UpdateState(TopUiState state);

        public abstract void Dispose();
    }
}
