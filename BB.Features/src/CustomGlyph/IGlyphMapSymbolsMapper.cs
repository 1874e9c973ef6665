namespace BB.Features.CustomGlyph
{
    /// <summary>
    /// Пример использования:
    /// Добавить в файл glyphMap.smallCaps.txt со значениями {keyword},{symbol}:
    /// FOO, A
    /// Отрисовать своб графику внутри CustomGlyphViewBase*, где в 
    /// Model.Description устанавливается описание глифа и его анимация.
    /// В графике анимация стартует не туть же, а через однокадровую анимацию ! Play.
    ///
    /// * CustomGlyphViewBase лежит в Monosyne.Content.Command.Assets.Content.Script.UI.Glyphs
    /// </summary>
    public interface IGlyphMapSymbolsMapper
    {
        /// <summary>
        /// Maps glyph models to single characters and back. TryGetModel returns false for an
        /// unmapped character.
        /// </summary>
        char GetSymbol(GlyphModelBase model);
        bool TryGetModel(char symbol, out GlyphModelBase model);
    }
}
