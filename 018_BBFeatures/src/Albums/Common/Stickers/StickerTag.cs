namespace BB.Features.Albums.Common.Stickers
{
    /// <summary>
    /// Values start at 1, so default(StickerTag) is none of them.
    /// </summary>
    public enum StickerTag
    {
        AppearAnimated = 1,
        AppearStatic = 2,
        SetData = 3
    }
}
