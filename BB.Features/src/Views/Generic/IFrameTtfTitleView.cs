namespace BB.Features.Views.Generic
{
    /// <summary>
    /// A frame title drawn with a TTF font, for titles the bitmap font cannot show.
    /// </summary>
    public interface IFrameTtfTitleView : IFrameTitleView
    {
    }
}
