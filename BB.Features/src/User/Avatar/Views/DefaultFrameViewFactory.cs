/*
 * Creates default frame views through the shared UI factory and scales each one uniformly to the
 * requested size, so its aspect ratio is kept rather than stretched.
 */
using Monosyne;
using Monosyne.Renderers;
using BB.Assets;

namespace BB.Features.User.Avatar.Views
{
    public class DefaultFrameViewFactory : IDefaultFrameViewFactory
    {
        public DefaultFrameViewFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public IDefaultFrameView Create(Size size)
        {
            var frameView = _uiFactory.Create<IDefaultFrameView>(true);
            frameView.Scale(size, StretchMode.Uniform);

            return frameView;
        }

        private readonly IUiFactory _uiFactory;
    }
}
