/*
 * Declares a view that accepts a decoration given as a string path.
 */
namespace BB.Features.Decoration
{
    public interface IDecorationView
    {
        void SetDecoration(string path);
    }
}
