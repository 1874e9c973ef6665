namespace BB.Features.Albums.Common.Stickers
{
    /// <summary>
    /// Node ids of the stickers tables: the placeholder a sticker template is built in.
    /// </summary>
    internal static class StickersTable
    {
        public const string StickerTemplatePlaceholderId = "sticker_template_placeholder";
    }
}
