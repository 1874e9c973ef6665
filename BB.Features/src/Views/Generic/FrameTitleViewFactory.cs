/*
 * Chooses the title view for a popup frame's text: if the shared stroke font cannot render that
 * text, a TTF-based title view is created, otherwise the bitmap-font one.
 */
using BB.Assets;
using BB.Features.Assets.Common;

namespace BB.Features.Views.Generic
{
    public class FrameTitleViewFactory : IFrameTitleViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ICommonFonts _commonFonts;

        public FrameTitleViewFactory(IUiFactory uiFactory, ICommonFonts commonFonts)
        {
            _uiFactory = uiFactory;
            _commonFonts = commonFonts;
        }

        public IFrameTitleView Create(string text)
        {
            // The text is used only for this check; it is not set on the view that is returned.
            if (!_commonFonts.CanShowText(FontName.LithosProBlack, FontType.Stroke, text))
            {
                return _uiFactory.Create<IFrameTtfTitleView>(true);
            }
            
            return _uiFactory.Create<IFrameTitleView>(true);
        }
    }
}
