using Monosyne;

namespace BB.Assets
{
    /// <summary>
    /// A content view that gives its own size instead of its node's.
    /// </summary>
    public interface IContentViewWithOverriddenSize : IContentView
    {
        Size Size { get; }
    }
}
