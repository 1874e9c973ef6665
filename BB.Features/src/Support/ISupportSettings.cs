namespace BB.Features.Support
{
    public interface ISupportSettings
    {
        /// <summary>
        /// Defines support link
        /// </summary>
        string Link { get; }
    }
}
