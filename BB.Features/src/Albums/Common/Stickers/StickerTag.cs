namespace BB.Features.Albums.Common.Stickers
{
    /// <summary>
    /// Default is default(StickerTag); the others start at 1.
    /// </summary>
    public enum StickerTag
    {
        Default = 0,
        AppearAnimated = 1,
        AppearStatic = 2,
        SetData = 3
    }
}
