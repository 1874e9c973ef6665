/*
 * Holds the app's shared look: colour constants, localized texts for relative day and year counts
 * and for button labels, and extension methods on uiObject that add docked rows, cards, read-only
 * fields, buttons and text blocks with common settings. Initialise replaces uiStyle.Default.Theme,
 * adjusts it, and passes per-type style callbacks to uiStyle.Default.For. The helper methods read
 * the public static colour fields each time they run, so reassigning one of those fields changes
 * what later calls produce. GetText and GetTextFuture turn a day count into a localized phrase.
 */
using System;
using System.Collections.Generic;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex;
using SkiaSharp;

namespace lornerex.NorvaBex.App
{
    /// <summary>
    /// The class is static and non-generic because it declares extension methods on uiObject.
    /// </summary>
    internal static class AppTheme
    {


        #region DEFINICE


        #region BARVY
        /// <summary>
        /// These colours are public static fields and not readonly, so any code can reassign them,
        /// and later calls that read them pick up the change.
        /// </summary>
        public static SKColor Yellow = SKColor.Parse("#FFC000");
        public static SKColor Blue = SKColor.Parse("#1247D0");
        public static SKColor Orange = SKColor.Parse("#FF8900");
        public static SKColor Red = SKColor.Parse("#F42D18");
        public static SKColor ReadOnlyBack = SKColor.Parse("#5E7381");
        public static SKColor ReadOnlyForeground = SKColor.Parse("#FFC000");
        public static SKColor BackColor = SKColor.Parse("#0A192F");
        /// <summary>
        /// SKColor is a struct, so Gold receives a copy of ReadOnlyForeground when the type is
        /// initialized; reassigning ReadOnlyForeground later leaves Gold unchanged. The same
        /// applies to TextInputOk and BackColor.
        /// </summary>
        public static SKColor Gold = ReadOnlyForeground;

        public static SKColor FormFore = SKColor.Parse("#EEEEEE");
        public static SKColor FormGroupBack = SKColor.Parse("#5E7381");
        public static SKColor FormGroupFore = SKColor.Parse("#EEEEEE");

        public static SKColor TextInputError = SKColor.Parse("#F42D18");
        public static SKColor TextInputOk = BackColor;

        #endregion


        #region LOCLIZACE
        /// <summary>
        /// Each bbLoc takes an English text, a Czech text, a priority and a note. Its {COUNT}
        /// placeholder is filled only when GetText receives a bbLocParam.Count, as in GetText(int)
        /// and GetTextFuture.
        /// </summary>
        private static readonly bbLoc locTime_Past = new bbLoc("{COUNT} days ago", "před {COUNT} dny", bbLocalizationPriority.Empty, "Minulost");
        private static readonly bbLoc locTime_Future = new bbLoc("in {COUNT} days", "za {COUNT} dní", bbLocalizationPriority.Empty, "Budoucnost");
        private static readonly bbLoc locTime_Year_Past = new bbLoc("{COUNT} year ago", "před {COUNT} rokem", bbLocalizationPriority.Empty, "Minulost, ROK");
        private static readonly bbLoc locTime_Years_Past = new bbLoc("{COUNT} years ago", "před {COUNT} lety", bbLocalizationPriority.Empty, "Minulost, ROK");
        private static readonly bbLoc locTime_Year_Future = new bbLoc("in {COUNT} years", "za {COUNT} roky", bbLocalizationPriority.Empty, "Budoucnost, ROK");
        private static readonly bbLoc locTime_Never = new bbLoc("never", "nikdy", bbLocalizationPriority.Empty, "");

        private static readonly bbLoc locWebBrowserView = new bbLoc("web view", "webová stránka", bbLocalizationPriority.Empty, "");
        private static readonly bbLoc locButton_WiFiQuestionnaire = new bbLoc("WiFi questionnaire", "WiFi dotazník", bbLocalizationPriority.Empty, "");
        private static readonly bbLoc locButton_DownloadQuestionnaire = new bbLoc("Download questionnaire", "Stažení dotazníku", bbLocalizationPriority.Empty, "");
        private static readonly bbLoc locButton_SelectFile = new bbLoc("Select file.", "Vybrat soubor.", bbLocalizationPriority.Empty, "");
        #endregion


        /// <summary>
        /// Opened maps to the stop symbol, ExportingZip to the warning symbol, and every other
        /// status to the info symbol. GetResIconText below switches on the same two cases, so the
        /// icon and the label always match for a status.
        /// </summary>
        public static RES_BITMAP GetResIcon(bbReportStatus c)
        {
            RES_BITMAP result;
            switch (c)
            {
                case bbReportStatus.Opened:
                    result = AppIcons.SymbolStop;
                    break;
                case bbReportStatus.ExportingZip:
                    result = AppIcons.SymbolWarning;
                    break;
                default:
                    result = AppIcons.SymbolInfo;
                    break;
            }
            return result;
        }
        public static string GetResIconText(bbReportStatus c)
        {
            string result;
            switch (c)
            {
                case bbReportStatus.Opened:
                    result = locButton_WiFiQuestionnaire.GetText(null);
                    break;
                case bbReportStatus.ExportingZip:
                    result = locButton_DownloadQuestionnaire.GetText(null);
                    break;
                default:
                    result = locButton_SelectFile.GetText(null);
                    break;
            }
            return result;
        }

        #endregion



        #region METODY

        /// <summary>
        /// The settings after the assignment modify whatever object uiTheme.Flat() returned once it
        /// is stored in Default.Theme. The local theme at 102 refers to that same object, so the
        /// button colours land in the default theme.
        /// </summary>
        public static void Initialise()
        {

            uiStyle.Default.Theme = uiTheme.Flat();
            uiStyle.Default.Theme.Font.FamilyName = Class.Dat.uiFontDefault;
            uiStyle.Default.Theme.Font.Size = 14;


            var theme = uiStyle.Default.Theme;

            theme.Color_ButtonBackground = BackColor;
            theme.Color_ButtonBackgroundHover = SKColor.Parse("#000000");
            theme.Color_ButtonBackgroundPressed = SKColor.Parse("#000000");

            theme.Color_ButtonForeground = SKColors.White;
            theme.Color_ButtonForegroundHover = SKColors.White;
            theme.Color_ButtonForegroundPressed = SKColors.White;


            // The card callback sets header colours, a bold caption at the medium size, and the
            // content and header padding.
            uiStyle.Default.For<uiCard>(c =>
            {
                c.ColorHeaderBack = ReadOnlyBack;
                c.ContentControl.Padding = c.ParseThickness(Class.Dat.bbPaddingControl);
                c.CaptionControl.Font.Size = c.ParseValue(Class.Dat.bbFontSizeMedium);
                c.CaptionControl.Font.Style = uiFontStyle.Bold;
                c.ColorHeaderFore = ReadOnlyForeground;
                c.ColorHeaderHoverFore = ReadOnlyForeground;
                c.ColorHeaderPressedFore = ReadOnlyForeground;


                // The full padding is set first, and then Left is overwritten with bbEdge.
                // Swapping these two lines would lose the left-edge value.
                c.HeaderControl.Padding = c.ParseThickness(Class.Dat.bbMarginHorizontal);
                c.HeaderControl.Padding.Left = c.ParseValue(Class.Dat.bbEdge);
            }
            );

            // Buttons in the list class get a transparent background and white overlays on hover
            // and press, with alpha 24 and 48 out of 255. They are left-aligned, vertically
            // centred and have square corners.
            uiStyle.Default.For<uiButton>(Class.Dat.bbClassUi_List,
              c =>
              { c.ColorNormalFore = FormFore;
                  c.ColorNormalBack = SKColors.Transparent;
                  c.ColorHoverBack = SKColors.White.WithAlpha(24);
                  c.ColorPressedBack = SKColors.White.WithAlpha(48);

                c.Setup
                      .Padding(Class.Dat.bb__2)
                      .ContentAlign(uiAlign.Begin, uiAlign.Center)
                      .FontSize(Class.Dat.bbFontSizeMedium)
                      .Rounding(0.0f);


              }

              );


            // All four input control types in the input class get a white background on their
            // inner text input.
            uiStyle.Default.For<uiControlText>(Class.Dat.bbClassUi_Input,
              c => c.TextInput.TextInput.ColorBackground = SKColors.White);

            uiStyle.Default.For<uiControlDateTime>(Class.Dat.bbClassUi_Input,
              c => c.DateTimeInput.TextInput.ColorBackground = SKColors.White);

            uiStyle.Default.For<uiControlCombo>(Class.Dat.bbClassUi_Input,
              c => c.ComboInput.TextInput.ColorBackground = SKColors.White);

            uiStyle.Default.For<uiControlNumber>(Class.Dat.bbClassUi_Input,
              c => c.NumberInput.TextInput.ColorBackground = SKColors.White);


            // MENU buttons match the list style, but also keep a transparent background when
            // disabled and leave the font size unchanged.
            uiStyle.Default.For<uiButton>("MENU",
              c =>
              {
                  c.ColorNormalFore = FormFore;
                  c.ColorNormalBack = SKColors.Transparent;
                  c.ColorDisabledBack = SKColors.Transparent;
                  c.ColorHoverBack = SKColors.White.WithAlpha(24);
                  c.ColorPressedBack = SKColors.White.WithAlpha(48);


                  c.Setup
                      .Padding(Class.Dat.bb__2)
                      .ContentAlign(uiAlign.Begin, uiAlign.Center)
                      .Rounding(0.0f);
              }

                );

        }


        /// <summary>
        /// Builds a past-tense phrase by integer division. For c = 0 or less the result is "never",
        /// and c = 364 gives "364 days ago". c = 400 gives 400/365 = 1 and the singular year text,
        /// and c = 729 also truncates to 1. c = 800 gives 2 and the plural text.
        /// </summary>
        public static string GetText(int c)
        {
            if (c <= 0)
            {
                return locTime_Never.GetText(null);
            }

            if (c >= 365)
            {
                int number = c / 365;
                // The single-year text receives the count parameter, so its {COUNT} placeholder is
                // filled.
                if (number == 1)
                {
                    return locTime_Year_Past.GetText(null, new List<bbLocParam>
                    {
                         bbLocParam.Count(number)
                    });
                }
                return locTime_Years_Past.GetText(null, new List<bbLocParam>
                {
                     bbLocParam.Count(number)
                });
            }
            return locTime_Past.GetText(null, new List<bbLocParam>
            {
                bbLocParam.Count(c)
            });
        }

        /// <summary>
        /// Only the year is checked. DateTime.MinValue (year 1) is invalid, while any date from
        /// 2000 on, including future dates, is valid.
        /// </summary>
        public static bool IsValid(DateTime c) { return c.Year >= 2000; }


        /// <summary>
        /// Worked cases: c = 365 gives "in 365 days", c = 366 gives 366/365 = 1 year, and c = 800
        /// gives 2 years, all through the same year text.
        /// </summary>
        public static string GetTextFuture(int c)
        {
            // Zero or negative counts read as "never". Anything above 365 days becomes the year
            // text with the whole-year count, so exactly 365 days still shows as days.
            if (c <= 0)
            {
                return locTime_Never.GetText(null);
            }

            if (c > 365)
            {
                return locTime_Year_Future.GetText(null, new List<bbLocParam>
                {
                    bbLocParam.Count(c / 365)
                });
            }
            return locTime_Future.GetText(null, new List<bbLocParam>
            {
                bbLocParam.Count(c)
            });
        }


        /// <summary>
        /// Delegates to the overload with an out label and discards that label, returning only the
        /// row.
        /// </summary>
        public static uiObject Card(this uiObject container, string title)
        {
            return container.Card(out uiText lab, title);
        }

        /// <summary>
        /// Builds a top-docked row sized to its content, puts the bold title text docked left, then
        /// adds a line that fills the rest of the row. The row is returned, and the title control
        /// is handed back through lab so its text can be changed later.
        /// </summary>
        public static uiObject Card(this uiObject container, out uiText lab, string title = "")
        {
            var LayoutRow = container.Add<uiObject>(c =>
              c.Setup
                    .Layout_Dock_Top()
                    .Width_Fit()
                    .Height_Content()
                    .Margin(Class.Dat.bb2__)
                    
            );

            lab = LayoutRow.Add<uiText>(
            c =>
            c.Setup
                .Layout_Dock_Left()
                .Width_Content()
                .Height_Content()
                .FontSize(Class.Dat.bbFontSizeTitle)
                .FontBold()
                .Text(title)
            );

            LayoutRow.Add<uiLine>(c => c.Setup.Layout_Dock_Fill().Margin(Class.Dat.bbMarginLine));

            return LayoutRow;
        }

        /// <summary>
        /// Adds a plain top-docked row with a margin and no title, for callers to fill themselves.
        /// </summary>
        public static uiObject Card(this uiObject content)
        {
            return content.Add<uiObject>(c =>
                c.Setup
                      .Layout_Dock_Top()
                      .Width_Fit()
                      .Height_Content()
                      .Margin(Class.Dat.bb__)
              );
        }

        /// <summary>
        /// Adds an empty top-docked block of fixed item height to create a gap. Nothing is
        /// returned.
        /// </summary>
        public static void Spacer(this uiObject content)
        {
            content.Add<uiObject>(c =>
                c.Setup
                      .Layout_Dock_Top()
                      .Width_Fit()
                      .Height(Class.Dat.bbSizeHeight_Item)
              );
        }

        /// <summary>
        /// Adds a top-docked container with panel padding and spacing between its children, and
        /// returns it for callers to fill.
        /// </summary>
        public static uiObject Panel(this uiObject content)
        {
            return content.Add<uiObject>(c =>
                c.Setup
                      .Layout_Dock_Top()
                      .Width_Fit()
                      .Height_Content()
                      .Padding(Class.Dat.bbPaddingPanel)
                      .Spacing(Class.Dat.bbSpacing, Class.Dat.bbSizeHeight_Item)
              );
        }

        /// <summary>
        /// A call with exactly three string-side arguments binds to this overload, not the one
        /// below, because C# prefers the candidate that needs no default arguments. The overload
        /// below is reached only when a colour argument, even an explicit null, is passed.
        /// </summary>
        public static void Card(this uiObject content, string uititle, string value)
        {
            var m = content.Add<uiObject>(c =>
                c.Setup
                      .Layout_Dock_Top()
                      .Width_Fit()
                      .Height_Content()
            );


            var lab    = m.Add<uiText>(c => c.Setup.Layout_Dock_Left().Width(Class.Dat.bbSizeWidth_Label).Height_Content().Text(uititle).ColorForeground(FormGroupFore).Padding(Class.Dat.bb__4));
            // Both ternaries use the same test: a null, empty or whitespace value shows the
            // locWebBrowserView text in the error colour, and any other value is shown as given in
            // TextInputOk.
            var edit   = m.Add<uiText>(c => c.Setup.Layout_Dock_Fill().Height_Content().Text(string.IsNullOrWhiteSpace(value) ? locWebBrowserView.GetText(null) : value).ColorForeground(string.IsNullOrWhiteSpace(value) ? TextInputError : TextInputOk).Padding(Class.Dat.bb__4));
        }

        /// <summary>
        /// Inside this method the name ReadOnlyBack refers to the parameter, which hides the static
        /// field of the same name.
        /// </summary>
        public static void Card(this uiObject content, string uititle, string value, SKColor? ReadOnlyBack = null)
        {

            var edit   = content.Add<uiControlText>(
            c =>
            {
                c.Setup.Layout_Flow().Width(Class.Dat.bb4_30)  .Height_Content().Caption(uititle).IsReadOnly(true)
                  ;                       
                c.Value   = value;                
                if(ReadOnlyBack!=null)
                {
                    SKColor   r = ReadOnlyBack.Value;
                    // Picks the text colour by weighted brightness. For Yellow (255,192,0): 76.2 +
                    // 112.7 + 0 = 188.9, which is above 140, so black. For BackColor (10,25,47):
                    // 3.0 + 14.7 + 5.4 = 23.0, so white.
                    SKColor   foreground = (r.Red * 0.299f + r.Green * 0.587f + r.Blue * 0.114f) > 140 ? SKColors.Black : SKColors.White;
                    var       input = c.TextInput.TextInput;

                    // Both the read-only and the normal colour pairs are set, so the chosen
                    // colours apply in either state of the input.
                    input .ColorReadOnlyBackground = r;
                    input .ColorReadOnlyForeground = foreground;

                    input .ColorBackground = r;
                    input .ColorForeground = foreground;
                }
            }
            );
        }


        /// <summary>
        /// The text colour is chosen with error first, then successful, then normal, then
        /// FormGroupBack. The icon is chosen with warning first, then error, then successful, then
        /// info. So bWarning changes only the icon, and bError with bWarning gives error-coloured
        /// text with the warning icon.
        /// </summary>
        public static uiButton Button(this uiObject database, string uitext, Action<uiButton> oKlick, bool bNormal = false, bool bError = false, bool bWarning = false, bool bSuccessful = false)
        {
            SKColor uiColor = bError ? TextInputError : bSuccessful ? TextInputOk : bNormal ? Yellow : FormGroupBack;
            RES_BITMAP icon = bWarning ? AppIcons.SymbolWarning : bError ? AppIcons.SymbolStop : bSuccessful ? AppIcons.SymbolCheck : AppIcons.SymbolInfo;

            // This local function captures uitext, oKlick, uiColor, icon and bNormal, and is
            // passed to Add to configure the new button.
            void vnitrniKlasa(uiButton titulek)
            {
                titulek.ColorNormalFore = uiColor;
                titulek.ColorNormalBack = SKColors.Transparent;
                titulek.ColorHoverBack = Blue.WithAlpha(24);
                titulek.ColorHoverFore = uiColor;
                titulek.ColorPressedBack = Blue.WithAlpha(48);
                titulek.ColorPressedFore = uiColor;


                titulek.Setup
                        .Layout_Dock_Top()
                        .Width_Fit()
                        .Height_Content()
                        .Caption(uitext)
                        .Border(SKColors.Transparent, 0.0f, true, true, true, true)
                        .Padding(Class.Dat.bb__4)
                        .ContentAlign(uiAlign.Begin, uiAlign.Center)
                        .Rounding(0.0f)
                        .Image(icon, Class.Dat.bbPaddingControl, Class.Dat.bbPaddingControl)
                        .OnClick(oKlick);

                // The caption text takes its content width or fits the width parsed from
                // bbWidthStatusInformations. Only bNormal buttons get bold text.
                titulek.TextControl.Setup.Width_ContentOrFit(titulek.TextControl.ParseValue(Class.Dat.bbWidthStatusInformations));
                if (bNormal) { titulek.TextControl.Setup.FontBold(); }
            }

            return database.Add<uiButton>(vnitrniKlasa);
        }


        /// <summary>
        /// Adds a wrapping, top-docked text block in col, or in FormGroupFore when col is null. A
        /// margin is added only when bMargin is true. The created uiText is returned.
        /// </summary>
        public static uiText TextInfo(this uiObject db, string unText, SKColor? col = null, bool bMargin = false)
        {
            return db.Add<uiText>(delegate (uiText uit)
            {
                var button = uit.Setup.Layout_Dock_Top()
                                                .Width_Fit(Class.Dat.bbRelative_5_100)
                                                .Height_Content()
                                                .Text(unText);

                // The variable button holds the setup chain of the uiText, so these calls continue
                // configuring that same text.
                button.ColorForeground(col != null ? col.Value : FormGroupFore).Wrap(true).Padding(Class.Dat.bb__4);

                if (bMargin)
                {
                    uit.Setup.Margin(Class.Dat.bb__5);
                }
            });
        }

        #endregion

    }
}
