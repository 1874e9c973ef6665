/*
 * Builds asset paths for the cat from the skin in the open state, which is read once at
 * construction. For example, skin "x" gives a bundle id ending in "retention/cat/x" and the view
 * path ".../cat/x/cat.object".
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Common
{
    internal class BlitzyFortuneCatPathResolver : IBlitzyFortuneCatPathResolver, IBlitzyFortuneBundleIdProvider
    {
        private readonly string _skin;
        
        public BlitzyFortuneCatPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            _skin = blitzyFortuneContext.OpenState.Skin;
        }
        
        public string GetBundleId()
        {
            return $"dynamic/features/blitzy_fortune/retention/{"cat/" + _skin}";
        }

        public string GetCatViewPath()
        {
            return $"{GetBundleId()}/cat.object";
        }
    }
}
