/*
 * Declares an action that applies the decoration for a DecorationPlace to an IDecorationView.
 */
namespace BB.Features.Decoration
{
    public interface IViewDecorator
    {
        void Decorate(IDecorationView view, DecorationPlace place);
    }
}
