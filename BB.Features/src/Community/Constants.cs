namespace BB.Features.Community
{
    internal static class Constants
    {
        /// <summary>The sorting layer the community popup's layout elements are drawn in: the default one.</summary>
        public const int DefaultZIndex = 0;
    }
}
