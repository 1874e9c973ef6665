/*
 * Exposes the shared font scene as lookup tables that turn a logical FontName into a concrete
 * bitmap or TrueType font name, and checks whether a bitmap font has glyphs for a given text.
 * InitializeComponents finds each text node in the scene by its id. The constructor then reads
 * font names and glyph maps off those nodes into three dictionaries, so the nodes must already be
 * found when the constructor body runs. Bitmap entries pair a regular face with a stroke face, and
 * FontType picks between them. Name lookups fall back to Arial with a warning, while CanShowText
 * answers false for any font it has no glyph maps for.
 */
using System;
using System.Collections.Generic;
using BB.Features.Assets.Models;
using Monosyne.Scene.V3;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Glyph;
using PackageAttributes;
using XLog;
using BB.Features.Assets.Utils;

namespace BB.Features.Assets.Common
{
    /// <summary>
    /// Associates the class with the shared-scope scene resource fonts.object, whose nodes
    /// InitializeComponents looks up by id.
    /// </summary>
    [SceneResource(AssetScopeType.Shared, "fonts.object")]
    public class CommonFonts : UiControl, ICommonFonts
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CommonFonts));

        /// <summary>
        /// Bitmap font names for each logical font, stored as (regular, stroke). Only four fonts
        /// have entries, and Arial is one of them, which the fallback in GetBitmapFontName relies
        /// on.
        /// </summary>
        private readonly Dictionary<FontName, Tuple<string, string>> _bitmapFontTypes;

        /// <summary>
        /// TrueType font name for each logical font, read from each node's glyph map component.
        /// There are ten entries, Arial among them for the fallback.
        /// </summary>
        private readonly Dictionary<FontName, string> _trueTypeFontTypes;

        /// <summary>
        /// Glyph maps for the same four bitmap fonts, paired (regular, stroke) in the same order as
        /// _bitmapFontTypes. They are used only to check which characters a font can draw.
        /// </summary>
        private readonly Dictionary<FontName, Tuple<AbstractGlyphMap, AbstractGlyphMap>> _bitmapFontGlyphMap;

        /// <summary>
        /// Scene nodes, each set in InitializeComponents from the node whose id matches the field
        /// name without its underscore.
        /// </summary>
        private BitmapTextNode _popup_text_80;
        private BitmapTextNode _popup_text_110;
        private BitmapTextNode _popup_text_130;
        private BitmapTextNode _popup_text_160;
        private BitmapTextNode _popup_btn_small;
        private BitmapTextNode _popup_btn;
        private BitmapTextNode _popup_title;
        private TtfTextNode _ttf_lobster_1_4_numbers;
        private TtfTextNode _ttf_avenir_heavy;
        private TtfTextNode _ttf_impact;
        private TtfTextNode _ttf_arial;
        private TtfTextNode _ttf_arial_reg;
        private TtfTextNode _ttf_lithos2;
        private TtfTextNode _ttf_avenir2;
        private TtfTextNode _ttf_helvetica_black;
        private TtfTextNode _ttf_helvetica_heavy;
        private TtfTextNode _ttf_helvetica_medium;
        private TtfTextNode _ttf_helvetica;
        private TtfTextNode _ttf_memphis2;
        private MultilineTtfTextNode _ttf_memphis;
        private TtfTextNode _ttf_lithos;
        private TtfTextNode _ttf_avenir;
        private BitmapTextNode _avenir_black;
        private BitmapTextNode _avenir_black2;
        private BitmapTextNode _lithos_pro;
        private BitmapTextNode _lithos_pro2;
        private BitmapTextNode _memphis_bold2;
        private BitmapTextNode _memphis_bold;
        private BitmapTextNode _arial_regular;
        private BitmapTextNode _arial_regular2;

        /// <summary>
        /// Field initializers and the base constructor run before this body, so every node read
        /// below must be set by then. A node that is still null makes the dictionary build throw.
        /// </summary>
        public CommonFonts(ContainerNode rootNode, IHierarchicContentManager contentManager): base(rootNode, contentManager)
        {
            // In each pair the regular face comes first. The nodes with the 2 suffix supply the
            // stroke face, which is what FontType.Stroke returns.
            _bitmapFontTypes = new Dictionary<FontName, Tuple<string, string>>
            {
                [FontName.LithosProBlack] = new Tuple<string, string>(_lithos_pro.FontName, _lithos_pro2.FontName),
                [FontName.MemphisBold] = new Tuple<string, string>(_memphis_bold.FontName, _memphis_bold2.FontName),
                [FontName.AvenirBlack] = new Tuple<string, string>(_avenir_black.FontName, _avenir_black2.FontName),
                [FontName.Arial] = new Tuple<string, string>(_arial_regular.FontName, _arial_regular2.FontName)
            };

            // Only these ten FontName values resolve directly; any other value gets Arial's
            // TrueType name.
            _trueTypeFontTypes = new Dictionary<FontName, string>
            {
                [FontName.LithosProBlack] = _ttf_lithos.TtfGlyphMapComponent.FontName,
                [FontName.MemphisBold] = _ttf_memphis.TtfGlyphMapComponent.FontName,
                [FontName.AvenirBlack] = _ttf_avenir.TtfGlyphMapComponent.FontName,
                [FontName.Arial] = _ttf_arial.TtfGlyphMapComponent.FontName,
                [FontName.Helvetica] = _ttf_helvetica.TtfGlyphMapComponent.FontName,
                [FontName.HelveticaMedium] = _ttf_helvetica_medium.TtfGlyphMapComponent.FontName,
                [FontName.HelveticaHeavy] = _ttf_helvetica_heavy.TtfGlyphMapComponent.FontName,
                [FontName.HelveticaBlack] = _ttf_helvetica_black.TtfGlyphMapComponent.FontName,
                [FontName.Impact] = _ttf_impact.TtfGlyphMapComponent.FontName,
                [FontName.Lobster] = _ttf_lobster_1_4_numbers.TtfGlyphMapComponent.FontName
            };

            _bitmapFontGlyphMap = new Dictionary<FontName, Tuple<AbstractGlyphMap, AbstractGlyphMap>>
            {
                [FontName.LithosProBlack] = new Tuple<AbstractGlyphMap, AbstractGlyphMap>(_lithos_pro.TextRenderer.GlyphMap, _lithos_pro2.TextRenderer.GlyphMap),
                [FontName.MemphisBold] = new Tuple<AbstractGlyphMap, AbstractGlyphMap>(_memphis_bold.TextRenderer.GlyphMap, _memphis_bold2.TextRenderer.GlyphMap),
                [FontName.AvenirBlack] = new Tuple<AbstractGlyphMap, AbstractGlyphMap>(_avenir_black.TextRenderer.GlyphMap, _avenir_black2.TextRenderer.GlyphMap),
                [FontName.Arial] = new Tuple<AbstractGlyphMap, AbstractGlyphMap>(_arial_regular.TextRenderer.GlyphMap, _arial_regular2.TextRenderer.GlyphMap)
            };
        }

        /// <summary>
        /// Returns the regular or stroke bitmap font name for a logical font. Example: Helvetica
        /// has only a TrueType entry, so (Helvetica, Stroke) logs a warning and returns Arial's
        /// stroke name, the FontName of the arial_regular2 node.
        /// </summary>
        public string GetBitmapFontName(FontName name, FontType type)
        {
            if (!_bitmapFontTypes.TryGetValue(name, out var font))
            {
                Log.Warn($"Failed to get bitmap font[{name}], using[{FontName.Arial}]");
                font = _bitmapFontTypes[FontName.Arial];
            }

            // An unknown FontType throws instead of falling back, unlike an unknown font.
            switch (type)
            {
                case FontType.Regular:
                    return font.Item1;
                case FontType.Stroke:
                    return font.Item2;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Not supported");
            }
        }

        /// <summary>
        /// Same Arial fallback rule as GetBitmapFontName, but with one name per font, so no
        /// FontType is taken.
        /// </summary>
        public string GetTrueTypeFontName(FontName name)
        {
            if (_trueTypeFontTypes.TryGetValue(name, out var font))
            {
                return font;
            }
            
            Log.Warn($"Failed to get true type font[{name}], using [{FontName.Arial}]");
            return _trueTypeFontTypes[FontName.Arial];
        }

        /// <summary>
        /// Returns true only when the chosen bitmap face has a glyph for every glyph slot its map
        /// yields for text. Fonts without a bitmap glyph map return false at once, with no Arial
        /// fallback and no warning.
        /// </summary>
        public bool CanShowText(FontName fontName, FontType type, string text)
        {
            if (!_bitmapFontGlyphMap.TryGetValue(fontName, out var glyphMap))
            {
                return false;
            }

            // A null glyph marks a character the map cannot draw, and one such character is enough
            // to answer false.
            foreach (var glyph in GetGlyphs(type, text, glyphMap))
            {
                if (glyph == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Picks the regular or stroke glyph map the same way GetBitmapFontName picks names, then
        /// returns that map's glyphs for text.
        /// </summary>
        private static Monosyne.Glyph.Glyph[] GetGlyphs(FontType type, string text, Tuple<AbstractGlyphMap, AbstractGlyphMap> glyphMap)
        {
            switch (type)
            {
                case FontType.Regular:
                    return glyphMap.Item1.GetGlyphs(text);
                case FontType.Stroke:
                    return glyphMap.Item2.GetGlyphs(text);
                // Other FontType values give an empty array instead of throwing.
                default:
                    return new Monosyne.Glyph.Glyph[0];
            }
        }

        protected override void InitializeComponents()
        {
            _popup_text_80 = _rootNode.FindById<BitmapTextNode>("popup_text_80");
            _popup_text_110 = _rootNode.FindById<BitmapTextNode>("popup_text_110");
            _popup_text_130 = _rootNode.FindById<BitmapTextNode>("popup_text_130");
            _popup_text_160 = _rootNode.FindById<BitmapTextNode>("popup_text_160");
            _popup_btn_small = _rootNode.FindById<BitmapTextNode>("popup_btn_small");
            _popup_btn = _rootNode.FindById<BitmapTextNode>("popup_btn");
            _popup_title = _rootNode.FindById<BitmapTextNode>("popup_title");
            _ttf_lobster_1_4_numbers = _rootNode.FindById<TtfTextNode>("ttf_lobster_1_4_numbers");
            _ttf_avenir_heavy = _rootNode.FindById<TtfTextNode>("ttf_avenir_heavy");
            _ttf_impact = _rootNode.FindById<TtfTextNode>("ttf_impact");
            _ttf_arial = _rootNode.FindById<TtfTextNode>("ttf_arial");
            _ttf_arial_reg = _rootNode.FindById<TtfTextNode>("ttf_arial_reg");
            _ttf_lithos2 = _rootNode.FindById<TtfTextNode>("ttf_lithos2");
            _ttf_avenir2 = _rootNode.FindById<TtfTextNode>("ttf_avenir2");
            _ttf_helvetica_black = _rootNode.FindById<TtfTextNode>("ttf_helvetica_black");
            _ttf_helvetica_heavy = _rootNode.FindById<TtfTextNode>("ttf_helvetica_heavy");
            _ttf_helvetica_medium = _rootNode.FindById<TtfTextNode>("ttf_helvetica_medium");
            _ttf_helvetica = _rootNode.FindById<TtfTextNode>("ttf_helvetica");
            _ttf_memphis2 = _rootNode.FindById<TtfTextNode>("ttf_memphis2");
            _ttf_memphis = _rootNode.FindById<MultilineTtfTextNode>("ttf_memphis");
            _ttf_lithos = _rootNode.FindById<TtfTextNode>("ttf_lithos");
            _ttf_avenir = _rootNode.FindById<TtfTextNode>("ttf_avenir");
            _avenir_black = _rootNode.FindById<BitmapTextNode>("avenir_black");
            _avenir_black2 = _rootNode.FindById<BitmapTextNode>("avenir_black2");
            _lithos_pro = _rootNode.FindById<BitmapTextNode>("lithos_pro");
            _lithos_pro2 = _rootNode.FindById<BitmapTextNode>("lithos_pro2");
            _memphis_bold2 = _rootNode.FindById<BitmapTextNode>("memphis_bold2");
            _memphis_bold = _rootNode.FindById<BitmapTextNode>("memphis_bold");
            _arial_regular = _rootNode.FindById<BitmapTextNode>("arial_regular");
            _arial_regular2 = _rootNode.FindById<BitmapTextNode>("arial_regular2");
            // Runs last, after every node field is assigned, so anything the base does already
            // sees the nodes.
            base.InitializeComponents();
        }
    }
}
