/*
 * Synchronously creates the main Blitzy Fortune view and its rules view.
 */
using BB.Features.BlitzyFortune.Views;

namespace BB.Features.BlitzyFortune.Common
{
    internal interface IBlitzyFortuneViewFactory
    {
        IBlitzyFortuneView CreateBlitzyFortuneView();
        IBlitzyFortuneRulesView CreateBlitzyFortuneRulesView();
    }
}
