/*
 * Every map label extends this interface and exposes a Placeholder string.
 */
using BB.Assets;

namespace BB.App.Map.Views.Labels
{
    public interface ILabelView : IContentView
    {
        string Placeholder { get; }
    }
}
