/*
 * Creates the main Blitzy Fortune view and its rules view through the shared UI factory, each at a
 * path supplied by its own resolver.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Views;

namespace BB.Features.BlitzyFortune.Common
{
    internal class BlitzyFortuneViewFactory : IBlitzyFortuneViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBlitzyFortuneInstructionsPathResolver _blitzyFortuneInstructionsPathResolver;
        private readonly IBlitzyFortuneMainPathResolver _blitzyFortuneMainPathResolver;

        public BlitzyFortuneViewFactory(
            IUiFactory uiFactory,
            IBlitzyFortuneMainPathResolver blitzyFortuneMainPathResolver,
            IBlitzyFortuneInstructionsPathResolver blitzyFortuneInstructionsPathResolver)
        {
            _uiFactory = uiFactory;
            _blitzyFortuneInstructionsPathResolver = blitzyFortuneInstructionsPathResolver;
            _blitzyFortuneMainPathResolver = blitzyFortuneMainPathResolver;
        }
        
        public IBlitzyFortuneView CreateBlitzyFortuneView()
        {
            // The path is requested from the resolver on each call, so a changed path applies to
            // the next view created; both views pass the same second argument to the UI factory.
            return _uiFactory.Create<IBlitzyFortuneView>(
                _blitzyFortuneMainPathResolver.GetBackgroundMainViewPath(),
                true);
        }
        
        public IBlitzyFortuneRulesView CreateBlitzyFortuneRulesView()
        {
            return _uiFactory.Create<IBlitzyFortuneRulesView>(
                _blitzyFortuneInstructionsPathResolver.GetFeatureRulesViewPath(),
                true);
        }
    }
}
