namespace BB.Assets
{
    /// <summary>
    /// Creates views from their scenes, by the view type's scene metadata or by a path.
    /// </summary>
    public interface IUiFactory
    {
        TView Create<TView>(bool initialize = true) where TView : IContentView;

        TView Create<TView>(string path, bool initialize = true) where TView : IContentView;

        bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView;

        bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView;
    }
}
