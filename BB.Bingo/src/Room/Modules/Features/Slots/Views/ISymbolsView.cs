/*
 * Content view that returns a symbol's static, animated or blurred node, looked up by instance
 * name.
 */
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Views
{
    public interface ISymbolsView : IContentView
    {
        AbstractNode GetStaticSymbol(string instanceName);
        ControlNode GetAnimatedSymbol(string instanceName);
        AbstractNode GetBlurredSymbol(string instanceName);
    }
}
