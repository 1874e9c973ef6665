/*
 * Creates the cat view through the UI factory at the skin-specific path from the cat path
 * resolver. CatController calls this once in OnInitialize and disposes the result itself.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Common;
using BB.Assets;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Views
{
    internal class CatViewFactory : ICatViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBlitzyFortuneCatPathResolver _blitzyFortuneCatPathResolver;

        public CatViewFactory(IUiFactory uiFactory, IBlitzyFortuneCatPathResolver blitzyFortuneCatPathResolver)
        {
            _uiFactory = uiFactory;
            _blitzyFortuneCatPathResolver = blitzyFortuneCatPathResolver;
        }

        public ICatView CreateCatView()
        {
            return _uiFactory.Create<ICatView>(_blitzyFortuneCatPathResolver.GetCatViewPath());
        }
    }
}
