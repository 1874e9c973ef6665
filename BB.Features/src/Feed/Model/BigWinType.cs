namespace BB.Features.Feed.Model
{
    public enum BigWinType
    {
        /// <summary>
        /// None is the default (0).
        /// </summary>
        None,
        Big,
        Mega,
        Epic,
        All
    }
}
