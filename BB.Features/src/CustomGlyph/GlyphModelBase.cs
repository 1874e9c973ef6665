namespace BB.Features.CustomGlyph
{
    /// <summary>
    /// Встраеваемые данные в текст, парсер возвращает это, чтобы модули знали, что именно было найдено. В него можно
    /// будет добавлять данные о том, что именно заменить, размер, и.т.д
    /// </summary>
    public abstract class GlyphModelBase
    {
        /// <summary>
        /// Ratio is kept here for every glyph model.
        /// </summary>
        public readonly float Ratio;

        protected GlyphModelBase(float ratio)
        {
            Ratio = ratio;
        }
    }
}
