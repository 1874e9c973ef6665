/*
 * Holds one theme's colours, sizes and font, and turns the theme's size and colour strings into
 * pixels and SKColor values. Sizes are kept as strings with unit suffixes: ParseValue resolves one
 * value against the font's x-size, the line height or the window width, and ParseThickness splits
 * a space-separated list into per-side values. LineHeight itself parses Padding, so the padding
 * feeds into every 'h' value. Flat builds a preset by overriding some declaration defaults, and
 * Default holds such a preset. The measuring members read Font, which the constructor sets.
 */
using SkiaSharp;
using System;

namespace lornerex.App.UI
{
    /// <summary>
    /// Ein globales Theme, das Schriftart, Farben und XSize definiert.
    /// </summary>
    public partial class uiTheme
    {
        /// <summary>
        /// Set from Flat once when the type initializes; it can be replaced, and Flat itself
        /// returns a new instance on each call.
        /// </summary>
        public static uiTheme Default { get; set; } = uiTheme.Flat();

        public static uiTheme Flat()
        {
            // The object initializer runs after the constructor, so the font set there stays. Only
            // the properties named here differ from the declaration defaults; for example,
            // Color_Background stays white and Padding stays '1.5x 1x'.
            return new uiTheme
            {
                // ========= Window =========
                BorderWidth = "0", Rounding = "0.25y", 
                CardBorderWidth = "0", CardRounding = "0.4y",

                Color_CardBackground = new SKColor(255, 255, 255),

                // ========= Card =========
                Color_CardHeader = new SKColor(248, 249, 250),
                
                Color_CardHeaderFore = new SKColor(33, 37, 41),
                Color_CardHeaderHoverFore = new SKColor(33, 37, 41),
                Color_CardHeaderPressedFore = new SKColor(33, 37, 41),

                Color_CardBorder = SKColors.Transparent,

                // ========= Button =========
                Button_BorderWidth = "0", Button_Rounding = "0.3y",

                Color_ButtonBorder = SKColors.Transparent,

                Color_ButtonBackground =  new SKColor(0, 120, 215),
                Color_ButtonBackgroundHover =  new SKColor(0, 100, 190),
                Color_ButtonBackgroundPressed = new SKColor(0, 80, 160),

                Color_ButtonForeground = SKColors.White,
                Color_ButtonForegroundHover = SKColors.White,
                Color_ButtonForegroundPressed = SKColors.White,

                Color_ButtonBackgroundDisabled = new SKColor(200, 200, 200),
                Color_ButtonForegroundDisabled = new SKColor(140, 140, 140),

                // ========= TextInput =========
                TextInput_BorderWidth = "0", TextInput_Rounding = "0.25y",

                Color_TextInputBackground = new SKColor(245, 245, 245),
                Color_TextInputBorder = SKColors.Transparent,

                // ========= Controls allgemein =========
                Color_ControlBorder = SKColors.Transparent,
                Color_ControlBorderFocused = SKColors.Transparent,
                Color_ControlBackground = new SKColor(245, 245, 245),
                Color_ControlBackgroundReadOnly = new SKColor(238, 238, 238),
                Color_Hint = new SKColor(200, 200, 200),

                // Bei einem Fehler soll das Control eine rote Umrandung erhalten
                Color_Invalid = new SKColor(220, 50, 50),
                Invalid_BorderWidth = "0.2h",

                // ReadOnly foreground color
                Color_ReadOnlyForeground = new SKColor(0, 120, 215),

                // Arbeitsbereich fuellt das Fenster komplett
                WorkspaceFill = new uiFillSolid(new SKColor(44, 62, 80)),

                // Dialogbox
                Color_DialogCaption = new SKColor(220, 236, 246),
                Color_DialogCaptionText = new SKColor(11, 44, 74),
                Color_DialogCaptionConfirm = new SKColor(253, 235, 208),
                Color_DialogCaptionError = new SKColor(211, 47, 47),
                Color_DialogCaptionErrorText = SKColors.White,
                Color_DialogCaptionSelect = new SKColor(208, 232, 187),
                Color_DialogCaptionWait = new SKColor(236, 239, 241),
                Color_DialogBottomMenu = SKColors.White,
                Color_DialogBottomMenuLine = new SKColor(200, 200, 200),

                // Fenster
                Color_WindowBorder = SKColors.Transparent,
                Window_Rounding = "1.5x",Window_HeaderPadding = "2.5x 2.5x",

                TextInput_FocusHeight = "0.15h",

                // Trennlinie
                Color_Line = new SKColor(200, 200, 200), Line_Style = uiLineStyle.Dotted

            };
        }

        /// <summary>
        /// Backing field of Font; the setter keeps the OnFontChanged subscription on whichever font
        /// is current.
        /// </summary>
        private uiFont _font;
        public SKColor Color_Background { get; set; } = SKColors.White;
        public SKColor Color_BackgroundSecondary { get; set; } = new SKColor(245, 245, 245);
        public SKColor Color_Foreground { get; set; } = SKColors.Black;
        /// <summary>The text colour of grids and tables: the foreground.</summary>
        public SKColor GridFontColor => Color_Foreground;

        public SKColor Color_Accent { get; set; } = new SKColor(0, 120, 215);
        public SKColor Color_Border { get; set; } = SKColors.Gray;
        public SKColor Color_Disabled { get; set; } = SKColors.LightGray;
        /// <summary>
        /// Alpha 128 of 255 makes the selection colour about half opaque.
        /// </summary>
        public SKColor Color_Selection { get; set; } = SKColors.Orange.WithAlpha(128);
        public SKColor Color_Cursor { get; set; } = SKColors.Black;
        public SKColor Color_Hint { get; set; } = SKColors.Gray;

        public SKColor Color_ReadOnlyForeground { get; set; } = new SKColor(160, 160, 160);

        public SKColor Color_Error { get; set; } = new SKColor(220, 53, 69);
        public SKColor Color_Warning { get; set; } = new SKColor(255, 193, 7);
        public SKColor Color_Success { get; set; } = new SKColor(40, 167, 69);

        public SKColor Color_Focus { get; set; } = SKColors.Orange;
        public SKColor Color_FocusReadOnly { get; set; } = new SKColor(180, 180, 180);
        public SKColor Color_Line { get; set; } = SKColors.Gray;
        public float Line_Width { get; set; } = 1f;

        public SKColor Color_ButtonBackground { get; set; } = new SKColor(220, 220, 220);
        public SKColor Color_ButtonBackgroundHover { get; set; } = new SKColor(180, 200, 220);
        public SKColor Color_ButtonBackgroundPressed { get; set; } = new SKColor(150, 180, 210);

        public SKColor Color_ButtonForeground { get; set; } = SKColors.Black;
        public SKColor Color_ButtonForegroundHover { get; set; } = SKColors.Black;
        public SKColor Color_ButtonForegroundPressed { get; set; } = SKColors.Black;

        public SKColor Color_ButtonBorder { get; set; } = SKColors.Gray;

        public SKColor Color_ButtonBackgroundDisabled { get; set; } = new SKColor(240, 240, 240);
        public SKColor Color_ButtonForegroundDisabled { get; set; } = new SKColor(160, 160, 160);
        /// <summary>
        /// Sizes in this class are strings in the unit notation ParseValue reads, such as '1.5x'
        /// for one and a half x-widths; ParseThickness splits multi-part values like this one on
        /// spaces.
        /// </summary>
        public string Button_CaptionPadding { get; set; } = "1.5x 1x";
        public string Button_CaptionIconPadding { get; set; } = "1x 1x 1.5x 1x";
        public string Button_BorderWidth { get; set; } = "1";
        public string Button_Rounding { get; set; } = "1x";


        public SKColor Color_CheckBorder { get; set; } = new SKColor(140, 140, 140);
        public SKColor Color_CheckFill { get; set; } = new SKColor(0, 120, 215);
        public SKColor Color_CheckMark { get; set; } = SKColors.White;

        /// <summary>
        /// '0.8h' is 0.8 of LineHeight, which includes the vertical padding, not just the font's
        /// x-height.
        /// </summary>
        public string Check_Size { get; set; } = "0.8h";
        public string Check_BorderWidth { get; set; } = "1.5";
        public string Check_Rounding { get; set; } = "0.1h";

        public SKColor Color_SwitchTrackOff { get; set; } = new SKColor(180, 180, 180);
        public SKColor Color_SwitchTrackOn { get; set; } = new SKColor(52, 168, 83);
        public SKColor Color_SwitchThumb { get; set; } = SKColors.White;

        public string Switch_Width { get; set; } = "2h";
        public string Switch_Height { get; set; } = "0.8h";
        public string Switch_ThumbPadding { get; set; } = "2";

        public SKColor Color_DialogOverlay { get; set; } = SKColors.Black.WithAlpha(128);
        public SKColor Color_DialogBackground { get; set; } = SKColors.White;

        public SKColor Color_DialogCaption { get; set; } = new SKColor(55, 71, 95);
        public SKColor Color_DialogCaptionText { get; set; } = SKColors.White;
        public SKColor Color_DialogCaptionConfirm { get; set; } = SKColors.Orange;
        public SKColor Color_DialogCaptionError { get; set; } = SKColors.Red;
        public SKColor Color_DialogCaptionSelect { get; set; } = new SKColor(55, 71, 95);
        public SKColor Color_DialogCaptionWait { get; set; } = new SKColor(55, 71, 95);
        public SKColor Color_DialogCaptionErrorText { get; set; } = SKColors.White;
        public SKColor Color_DialogBottomMenu { get; set; } = new SKColor(230, 232, 236);
        public SKColor Color_DialogBottomMenuLine { get; set; } = SKColors.Transparent;
        public SKColor Color_DialogHeaderLine { get; set; } = SKColors.Transparent;

        public SKColor Color_WindowBorder { get; set; } = SKColors.Black;
        public string Window_BorderWidth { get; set; } = "0.2x";
        public string Window_Rounding { get; set; } = "1x";
        public string Window_HeaderPadding { get; set; } = "2x 2x";
        public string Window_ContentPadding { get; set; } = "2x 2x";

        /// <summary>
        /// 100 x-widths; with an XWidth of 8 this is 800 pixels.
        /// </summary>
        public string DefaultContentWidth { get; set; } = "100x";

        /// <summary>
        /// LineHeight adds the vertical part of this padding to XHeight, so changing it changes
        /// every 'h' size. It must not use the 'h' unit itself, because parsing it would call
        /// LineHeight again.
        /// </summary>
        public string Padding { get; set; } = "1.5x 1x";
        public string Spacing { get; set; } = "1.5x";
        public string BorderWidth { get; set; } = "1";
        public string Rounding { get; set; } = "0";


        public SKColor Color_ScrollTrack { get; set; } = new SKColor(240, 240, 240);
        public SKColor Color_ScrollThumb { get; set; } = new SKColor(180, 180, 180);
        public SKColor Color_ScrollThumbHover { get; set; } = new SKColor(140, 140, 140);
        public SKColor Color_ScrollThumbDrag { get; set; } = new SKColor(100, 100, 100);
        /// <summary>
        /// These carry their own alpha (80, 160 and 120 of 255), unlike the opaque scroll colours
        /// above.
        /// </summary>
        public SKColor ScrollBarThumbInactive { get; set; } = new SKColor(0, 0, 0, 80);
        public SKColor ScrollBarThumbActive { get; set; } = new SKColor(0, 0, 0, 160);
        public SKColor ScrollBarArrowColor { get; set; } = new SKColor(0, 0, 0, 120);
        public string ScrollBarWidthInactive { get; set; } = "0.3y";
        public string ScrollBarWidthActive { get; set; } = "0.8y";
        public string ScrollBarMinThumb { get; set; } = "2y";
        public string ScrollBarMargin { get; set; } = "2";
        public string ScrollBarArrowSize { get; set; } = "1y";
        /// <summary>
        /// Plain floats, not unit strings, so they are not scaled by the font.
        /// </summary>
        public float ScrollBarStepSize { get; set; } = 20f;
        public float ScrollBarPageMultiplier { get; set; } = 0.9f;


        public float ScrollWheelSpeed { get; set; } = 1f;
        public float ScrollFriction { get; set; } = 0.95f;
        public float ScrollMinVelocity { get; set; } = 0.5f;

        /// <summary>
        /// The setter moves the OnFontChanged subscription from the old font to the new one, so a
        /// replaced font no longer calls into this theme. Null is accepted; after that, XSize and
        /// the members built on it throw, and ParseValue falls back to defValue for font-based
        /// units.
        /// </summary>
        public uiFont Font { get => _font;
            set
            {
                if (_font != null) _font.OnFontChanged -= Font_OnFontChanged;
                _font = value;
                if (_font != null) _font.OnFontChanged += Font_OnFontChanged;
            }
        }

        /// <summary>
        /// Subscribed to the current font's OnFontChanged and does nothing. Nothing here caches
        /// font metrics, since every measuring member reads Font on each access.
        /// </summary>
        private void Font_OnFontChanged(uiFont font)
        {
        }

        /// <summary>
        /// An object rather than a colour, so a theme can hold any uiFill; Flat sets its own
        /// uiFillSolid of the same colour.
        /// </summary>
        public uiFill WorkspaceFill { get; set; } = new uiFillSolid(new SKColor(44, 62, 80));
        public string WorkspacePadding { get; set; } = "1y";

        // ========= Cards =========
        public SKColor Color_CardBackground { get; set; } = new SKColor(255, 255, 255);
        public SKColor Color_CardHeader { get; set; } = new SKColor(240, 240, 240);
        public SKColor Color_CardCaption { get; set; } = SKColors.Black;

        public SKColor Color_CardHeaderFore { get; set; } = SKColors.Black;
        public SKColor Color_CardHeaderHoverFore { get; set; } = SKColors.Black;
        public SKColor Color_CardHeaderPressedFore { get; set; } = SKColors.Black;

        public SKColor Color_CardBorder { get; set; } = new SKColor(200, 200, 200);
        public SKColor Color_CardArrow { get; set; } = new SKColor(100, 100, 100);

        public string CardRounding { get; set; } = "0.25y";
        public string CardHeaderPadding { get; set; } = "1x 2x 1x 2x";
        public string CardPadding { get; set; } = "1y";
        public string CardBorderWidth { get; set; } = "1";

        public string CardIconSize { get; set; } = "1h";
        public string CardHeaderSpacing { get; set; } = "0.5x";

        // ========= Controls allgemein =========
        public SKColor Color_ControlCaption { get; set; } = SKColors.Black;
        public SKColor Color_ControlDescription { get; set; } = new SKColor(128, 128, 128);
        public SKColor Color_ControlBackground { get; set; } = SKColors.White;
        public SKColor Color_ControlBackgroundReadOnly { get; set; } = new SKColor(245, 245, 245);
        public SKColor Color_ControlBorder { get; set; } = new SKColor(180, 180, 180);
        public SKColor Color_ControlBorderFocused { get; set; } = new SKColor(0, 120, 215);
        public string ControlPadding { get; set; } = "0";
        public string ControlCaptionTopPadding { get; set; } = "0";
        public string ControlCaptionLeftPadding { get; set; } = "0 1x 1.5x 1x";
        public string ControlSpacing { get; set; } = "0.5x";
        public string ControlEditHeight { get; set; } = "1.5h";
        public string ControlEditPadding { get; set; } = "0.5x";
        public string ControlBorderWidth { get; set; } = "1";
        public string ControlRounding { get; set; } = "0.25y";
        public string ControlEditWidth { get; set; } = "32x";

        // ========= TextInput =========
        public string TextInput_FocusHeight { get; set; } = "0.2h";
        public SKColor Color_TextInputBackground { get; set; } = SKColors.White;
        public SKColor Color_TextInputBorder { get; set; } = SKColors.Gray;
        public string TextInput_BorderWidth { get; set; } = "1";
        public string TextInput_Rounding { get; set; } = "1x";

        // ========= Invalid =========
        public SKColor Color_Invalid { get; set; } = new SKColor(220, 50, 50);
        public string Invalid_BorderWidth { get; set; } = "0.2h";

        public Type ScrollBarVType { get; set; } = typeof(uiVScrollBar);
        public Type ScrollBarHType { get; set; } = typeof(uiHScrollBar);

        /// <summary>
        /// Has no initializer, so a new theme starts with the enum's zero value; Flat picks Dotted.
        /// </summary>
        public uiLineStyle Line_Style { get; set; }


        /// <summary>
        /// XSize and the two members below read Font on every access, so replacing Font takes
        /// effect at once.
        /// </summary>
        public SKSize XSize => Font.XSize;
        public float XWidth => Font.XSize.Width;

        public float XHeight => Font.XSize.Height;

        /// <summary>
        /// Sets Font through its setter, so the change subscription exists from the start; the
        /// measuring and parsing members rely on Font being set.
        /// </summary>
        public uiTheme()
        {
            Font = new uiFont();
        }

        /// <summary>
        /// returns the width of x-string without a trailing space.
        /// </summary>
        public float XStringWidth(int chars)
        {
            // Linear in the count: with an XWidth of 8, 10 chars give 80. No text is measured, so
            // this estimates room for a number of characters.
            return XWidth * chars;
        }

        /// <summary>
        /// returns the height of the given number of x-lines.
        /// </summary>
        public float XLinesHeight(int lines)
        {
            // Adds no padding or spacing, unlike LineHeight: with an XHeight of 14, 3 lines give
            // 42.
            return XHeight * lines;
        }

        /// <summary>
        /// some measure for the height of a text with padding 
        /// </summary>
        public float LineHeight => XHeight + ParseThickness(Padding).Height;

        /// <summary>
        /// just measures the string without any padding
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public float MeasureString(string str)
        {
            // Uses only the theme font's native object and adds no padding; ParseValue's '~' form
            // measures the same way but can take another font.
            return Font.NativeFont.MeasureText(str);
        }

        /// <summary>
        /// Wandelt String-Angaben in px um.
        /// '23x' => 23 X-Breiten
        /// '23y' => 23 X-Höhen
        /// '23h' => 23 LineHeights
        /// '23f' => 23 FontHeights
        /// '23' => 23 Pixel
        /// </summary>
        public float ParseValue(string value, float defValue = 0, uiFont? customFont = null)
        {
            // Any exception inside, such as an unparsable number, yields defValue instead of
            // propagating, so a bad size string becomes defValue.
            try
            {
                if (string.IsNullOrWhiteSpace(value)) return defValue;
                // The tilde check comes before Trim and lowercasing, so '~ab ' measures 'ab ' with
                // its trailing space and letter case intact. The result is the text's width in
                // pixels, measured with customFont when given.
                if (value.StartsWith('~'))
                {
                    string str = value.Substring(1);
                    return (customFont ?? Font).NativeFont.MeasureText(str);
                }

                // Lowercasing makes the units and the windowwidth keyword case-insensitive, so
                // '2X' reads as '2x'.
                value = value.Trim().ToLowerInvariant();
                if (value == "") return defValue;
                // "windowwidth / 3 -16dip": the window's width, then each operator with the value
                // after it, from left to right.
                if (value.StartsWith("windowwidth"))
                {
                    // Skipping the 11 letters of 'windowwidth' and splitting on a captured
                    // operator leaves operators at odd indexes and operands after them. For ' / 3
                    // -16dip' the parts are ' ', '/', ' 3 ', '-', '16dip', and parts[0] is
                    // ignored.
                    var parts = System.Text.RegularExpressions.Regex.Split(value.Substring(11), @"([+\-*/])");
                    // The window's size from its last paint; before the first paint, the root's.
                    float result = uiEngine.ViewInfo_ths.Width > 0 ? uiEngine.ViewInfo_ths.Width : uiEngine.Root.Width.Size;
                    // Operators apply strictly left to right with no precedence: for a width of
                    // 900, '/ 3' gives 300 and '- 16dip' gives 284. Each operand goes back through
                    // ParseValue, so it may carry a unit, and an empty one becomes defValue. A
                    // sign after an operator is split off as its own operator, so '* -2'
                    // multiplies by defValue and then subtracts 2. '/ 0' gives infinity rather
                    // than defValue, since float division doesn't throw.
                    for (int i = 1; i + 1 < parts.Length; i += 2)
                    {
                        float operand = ParseValue(parts[i + 1], defValue, customFont);
                        result = parts[i] switch { "+" => result + operand, "-" => result - operand, "*" => result * operand, _ => result / operand };
                    }
                    return result;
                }
                // Device independent and plain pixels are pixels here.
                if (value.EndsWith("dip")) value = value.Substring(0, value.Length - 3).TrimEnd();
                else if (value.EndsWith("px")) value = value.Substring(0, value.Length - 2).TrimEnd();
                // The unit suffix multiplies the number, which is parsed with invariant culture,
                // so the decimal point is '.'. With an XWidth of 8, '1.5x' gives 12; 'y' uses
                // XHeight, 'f' uses Font.Size and 'h' uses LineHeight.
                if (value.EndsWith("x"))
                {
                    return float.Parse(value.Substring(0, value.Length - 1),
                             System.Globalization.CultureInfo.InvariantCulture) * XWidth;
                }
                if (value.EndsWith("y"))
                {
                    return float.Parse(value.Substring(0, value.Length - 1),
                                         System.Globalization.CultureInfo.InvariantCulture) * XHeight;
                }
                if (value.EndsWith("f"))
                {
                    return float.Parse(value.Substring(0, value.Length - 1),
                                         System.Globalization.CultureInfo.InvariantCulture) * Font.Size;
                }
                if (value.EndsWith("h"))
                {
                    return float.Parse(value.Substring(0, value.Length - 1),
                                         System.Globalization.CultureInfo.InvariantCulture) * LineHeight;
                }
                // No suffix means pixels; any other trailing letter makes float.Parse throw, and
                // the catch returns defValue.
                return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                return defValue;
            }
        }

        /// <summary>
        /// Splits on spaces and parses each part on its own, so one bad part becomes defValue for
        /// that side only. One part fills all sides, and two or four parts go to the matching
        /// uiThickness constructor. Three, five or more parts give a uniform defValue. Because of
        /// the space split, 'windowwidth / 3' becomes three parts and yields defValue.
        /// </summary>
        public uiThickness ParseThickness(string value, float defValue = 0, uiFont? customFont = null)
        {
            if (string.IsNullOrWhiteSpace(value)) return new uiThickness(defValue);
            string[] parts = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (parts.Length)
            {
                case 1:
                    return new uiThickness(ParseValue(parts[0], defValue, customFont));

                case 2:
                    return new uiThickness(ParseValue(parts[0], defValue, customFont), ParseValue(parts[1], defValue, customFont));

                case 4:
                    return new uiThickness(
                        ParseValue(parts[0], defValue, customFont),
                        ParseValue(parts[1], defValue, customFont),
                        ParseValue(parts[2], defValue, customFont),
                        ParseValue(parts[3], defValue, customFont));
                default:
                    return new uiThickness(defValue);
            }
        }

        /// <summary>
        /// Wandelt "#RRGGBB", "#RGB", "#AARRGGBB", "rgb(r,g,b)" oder "rgba(r,g,b,a)"
        /// in eine SKColor um.
        /// </summary>
        public SKColor ParseColor(string value, SKColor defValue = new SKColor())
        {
            if (string.IsNullOrWhiteSpace(value)) return defValue;
            string str = value.Trim();

            try
            {
                // --- HEX ---
                if (str.StartsWith('#'))
                {
                    // Three digits are doubled per channel, so '#f80' reads as ff, 88, 00. Six
                    // digits read RRGGBB through the three-argument constructor, which SkiaSharp
                    // makes fully opaque. Eight digits take the alpha from the first pair, so
                    // '#80ff0000' is red at alpha 128. A bad hex digit throws and the catch
                    // returns defValue. Any other length returns defValue without trying
                    // SKColor.TryParse.
                    string hex = str.Substring(1);
                    return hex.Length switch
                    {
                        3 => new SKColor(
                            byte.Parse($"{hex[0]}{hex[0]}", System.Globalization.NumberStyles.HexNumber),
                            byte.Parse($"{hex[1]}{hex[1]}", System.Globalization.NumberStyles.HexNumber),
                            byte.Parse($"{hex[2]}{hex[2]}", System.Globalization.NumberStyles.HexNumber)),
                        6 => new SKColor(
                            byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber)),
                        8 => new SKColor(
                            byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber),
                            byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber)),
                        _ => defValue
                    };
                }

                // --- rgb() ---
                if (str.StartsWith("rgb(", System.StringComparison.OrdinalIgnoreCase) &&
                    str.EndsWith(")"))
                {
                    // The substring drops 'rgb(' and the closing parenthesis. Channels parse as
                    // integer bytes, so a value above 255 or a decimal throws and gives defValue.
                    // A count other than three falls through to SKColor.TryParse.
                    string[] parts = str.Substring(4, str.Length - 5).Split(',', StringSplitOptions.TrimEntries);
                    if (parts.Length == 3)
                        return new SKColor(byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]));
                }

                // --- rgba() ---
                if (str.StartsWith("rgba(", System.StringComparison.OrdinalIgnoreCase) &&
                    str.EndsWith(")"))
                {
                    string[] parts = str.Substring(5, str.Length - 6).Split(',', StringSplitOptions.TrimEntries);
                    if (parts.Length == 4)
                    {
                        // Alpha is a 0 to 1 fraction scaled to 255 and truncated by the cast, so
                        // 0.5 gives 127.
                        float alpha = float.Parse(parts[3], System.Globalization.CultureInfo.InvariantCulture);
                        return new SKColor(
                            byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]), (byte)(alpha * 255f));
                    }
                }

                // --- sonstige von Skia lesbare Angaben ---
                if (SKColor.TryParse(str, out var parsedColor))
                    return parsedColor;

                // Reached by unmatched text and by rgb or rgba lists with the wrong count that
                // SKColor.TryParse also rejects.
                return defValue;
            }
            catch
            {
                return defValue;
            }
        }
        public override string ToString()
        {
           return $"Theme: Font {Font.FamilyName}, {Font.Size}";
        }

    }
}
