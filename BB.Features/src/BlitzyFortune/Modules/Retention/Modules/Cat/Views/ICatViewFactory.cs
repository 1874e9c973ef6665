/*
 * Produces the cat view with no arguments.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Views
{
    internal interface ICatViewFactory
    {
        ICatView CreateCatView();
    }
}
