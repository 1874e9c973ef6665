/*
 * A modal color picker that holds one current color as hue, saturation and value floats plus an
 * optional exact RGB value. It mirrors that color into an SV box and hue bar, six numeric sliders,
 * a hex field, a preview and the window header. Every input path (mix tab, sliders, hex field,
 * palette or history swatch) writes that state and then calls UpdateControls, which rewrites all
 * controls from it. Palette and history lists are static and shared by all instances; they are
 * read from settings once and written back as text after each change. Show builds the dialog,
 * awaits it and returns the accepted color, or null when cancelled.
 */
using System.Text;
using SkiaSharp;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;

namespace lornerex.App.UI;

public class uiDialog_Color : uiDialog_Window
{
  /// <summary>
  /// Upper bound on history length; PushHistory drops entries from the end beyond this count.
  /// </summary>
  private const int HISTORY_MAX = 20;
  /// <summary>
  /// Static, so settings are read at most once for all dialog instances rather than once per
  /// dialog.
  /// </summary>
  private static bool _storeLoaded;
  private float _h;
  private float _s;
  private float _v = 100f;
  /// <summary>
  /// When set, CurrentColor returns this value instead of rebuilding from HSV, so a color entered
  /// as RGB, hex or swatch is kept without HSV rounding; inputs that edit H, S or V clear it.
  /// </summary>
  private SKColor? _rgbExact;
  /// <summary>
  /// Raised while UpdateControls writes the hex field, so the field's own change handler ignores
  /// that echo instead of re-entering SetColor.
  /// </summary>
  private bool _sync;
  private uiColorSVBox _svBox;
  private uiColorHueBar _hueBar;
  private uiColorSlider _slR, _slG, _slB, _slH, _slS, _slV;
  private uiText _txR, _txG, _txB, _txH, _txS, _txV;
  private uiColorSwatchGrid _paletteGrid;
  private uiColorSwatchGrid _historyGrid;
  private uiColorPreview _preview;
  private uiTextInput _hexInput;

  public SKColor? PickedColor { get; private set; }

  /// <summary>
  /// With no exact value the color is rebuilt from HSV; for example H 0, S 0, V 100 gives white.
  /// </summary>
  private SKColor CurrentColor => _rgbExact ?? SKColor.FromHsv(_h, _s, _v);

  private static readonly bbLoc LOC_Caption = new("lornerex.App.UI.uiDialog_Color.caption", "Vyberte barvu", bbLocalizationPriority.Normal, "dialog výběru barvy - výchozí titulek");

  private static readonly bbLoc LOC_TabMix = new("lornerex.App.UI.uiDialog_Color.tabMix", "Míchání", bbLocalizationPriority.Normal, "dialog výběru barvy - záložka míchání barvy posuvníky");

  private static readonly bbLoc LOC_TabNumbers = new("lornerex.App.UI.uiDialog_Color.tabNumbers", "Čísla", bbLocalizationPriority.Normal, "dialog výběru barvy - záložka číselného zadání");

  private static readonly bbLoc LOC_Cancel = new("lornerex.App.UI.uiDialog_Color.cancel", "Zrušit", bbLocalizationPriority.Normal, "dialog výběru barvy - tlačítko zrušení");

  private static readonly bbLoc LOC_Ok = new("lornerex.App.UI.uiDialog_Color.ok", "OK", bbLocalizationPriority.Normal, "dialog výběru barvy - potvrzovací tlačítko");

  private static readonly bbLoc LOC_AddCurrent = new("lornerex.App.UI.uiDialog_Color.addCurrent", "Přidat aktuální barvu", bbLocalizationPriority.Normal, "dialog výběru barvy - přidání aktuální barvy do palety");

  private static readonly bbLoc LOC_Load = new("lornerex.App.UI.uiDialog_Color.load", "Načíst…", bbLocalizationPriority.Normal, "dialog výběru barvy - načtení palety ze souboru");

  private static readonly bbLoc LOC_Save = new("lornerex.App.UI.uiDialog_Color.save", "Uložit…", bbLocalizationPriority.Normal, "dialog výběru barvy - uložení palety do souboru");

  private static readonly bbLoc LOC_RightClickDelete = new("lornerex.App.UI.uiDialog_Color.rightClickDelete", "pravý klik = smazat", bbLocalizationPriority.Normal, "dialog výběru barvy - nápověda mazání barvy z palety");

  private static readonly bbLoc LOC_SavePalette = new("lornerex.App.UI.uiDialog_Color.savePalette", "Uložit paletu", bbLocalizationPriority.Normal, "dialog výběru barvy - titulek souborového dialogu uložení palety");

  private static readonly bbLoc LOC_LoadPalette = new("lornerex.App.UI.uiDialog_Color.loadPalette", "Načíst paletu", bbLocalizationPriority.Normal, "dialog výběru barvy - titulek souborového dialogu načtení palety");

  /// <summary>
  /// The swatch grids are given these same list instances, so changes here appear in the grids
  /// after Invalidate.
  /// </summary>
  private static readonly List<SKColor> _paletteStore = [];
  private static readonly List<SKColor> _historyStore = [];

  /// <summary>
  /// Each setting holds a list as the semicolon-separated text produced by FormatColors; the empty
  /// default parses to no colors.
  /// </summary>
  private static readonly bbSetting<string> SettingPalette = new("8b2d4a91-6f0e-4c5a-9b3d-2e7f1a8c5d40", "", "ColorDialog.Palette");
  private static readonly bbSetting<string> SettingHistory = new("c4e8f213-9a75-4d68-8c1b-5f0d3b9e7a62", "", "ColorDialog.History");

  static async Task LoadStoreAsync()
  {
    if (_storeLoaded)
      return;
    // The flag is set before the awaits, so a second call made while loading returns at once
    // instead of appending the stored colors a second time.
    _storeLoaded = true;
    try
    {
      // If the history read throws after the palette was parsed, the palette keeps the colors
      // already added.
      ParseColors(await SettingPalette.GetValueAsync(), _paletteStore);
      ParseColors(await SettingHistory.GetValueAsync(), _historyStore);
    }
    catch
    {
      // nedostupný úložný backend → prázdné palety
    }
  }

  static void SaveStore()
  {
    // The returned tasks are discarded, so callers continue before the write finishes and a
    // failing write is not observed here.
    _ = SettingPalette.SetValueAsync(FormatColors(_paletteStore));
    _ = SettingHistory.SetValueAsync(FormatColors(_historyStore));
  }

  /// <summary>
  /// Splits on semicolons, newlines or spaces, so it reads both the settings text and the
  /// line-per-color palette files; tokens SKColor.TryParse rejects are skipped, and colors are
  /// appended to target without clearing it.
  /// </summary>
  static void ParseColors(string text, List<SKColor> target)
  {
    if (string.IsNullOrWhiteSpace(text))
      return;
    foreach (var tok in text.Split([';', '\n', '\r', ' '], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
      if (SKColor.TryParse(tok, out var c))
        target.Add(c);
  }

  /// <summary>
  /// Writes #RRGGBB tokens joined by ';', e.g. red and blue give "#FF0000;#0000FF"; alpha is not
  /// written, so stored colors load back opaque.
  /// </summary>
  static string FormatColors(List<SKColor> colors)
  {
    var sb = new StringBuilder();
    foreach (var c in colors)
    {
      if (sb.Length > 0)
        sb.Append(';');
      sb.Append('#').Append(c.Red.ToString("X2")).Append(c.Green.ToString("X2")).Append(c.Blue.ToString("X2"));
    }
    return sb.ToString();
  }

  public uiDialog_Color(SKColor? initial = null, string caption = null) : base(null, null)
  {
    Setup.Caption(caption ?? LOC_Caption);
    var initColor = initial ?? SKColors.White;
    // The initial color is kept exactly, and HSV is derived from it only to position the controls.
    _rgbExact = initColor;
    initColor.ToHsv(out _h, out _s, out _v);

    var tabs = Content.Add<uiTabs>(t =>
    {
      t.Setup.Layout_Dock_Top(uiAlign.Stretch)
          .Width("56x")
          .Height("34x");
    });
    DesignTabMix(tabs.AddPage(LOC_TabMix));
    DesignTabNumbers(tabs.AddPage(LOC_TabNumbers));
    DesignTabPalette(tabs.AddPage("Paleta"));

    Content.Add<uiText>(t =>
    {
      t.Setup.Layout_Dock_Top(uiAlign.Stretch)
          .Width_Fit()
          .Height_Content()
          .Text("Historie")
          .FontSize("0.9f")
          .ColorForeground(SKColor.Parse("#808080"))
          .Margin("0 0.5x 0 0");
    });
    _historyGrid = Content.Add<uiColorSwatchGrid>(g =>
    {
      g.Setup.Layout_Dock_Top(uiAlign.Stretch)
          .Width_Fit()
          .Height("3x");
      // The grid shows the static history list directly, so later loading or PushHistory changes
      // only need a repaint.
      g.Colors = _historyStore;
      g.OnPicked += color => SetColor(color);
    });

    // živý náhled a vedle něj pole pro ručně zadaný hex (#RRGGBB nebo #AARRGGBB)
    Content.Add<uiObject>(row =>
    {
      row.Setup.Layout_Dock_Top(uiAlign.Stretch)
          .Width_Fit()
          .Height("4x")
          .Margin("0 1x 0 0")
          .Spacing("1x");
      _preview = row.Add<uiColorPreview>(p =>
      {
        p.Setup.Layout_Dock_Left(uiAlign.Stretch)
            .Width("8x");
        p.OldColor = initColor;
        p.NewColor = initColor;
      });
      _hexInput = row.Add<uiTextInput>(i =>
      {
        i.Setup.Layout_Dock_Left(uiAlign.Stretch)
            .Width("12x");
        i.OnTextChanged += input =>
        {
          if (_sync)
            return;
          // Text that does not parse is ignored and the previous color stays; updateHex false
          // keeps the field from being rewritten while the user types.
          if (SKColor.TryParse(input.Text.Trim(), out var c))
            SetColor(c, updateHex: false);
        };
      });
    });

    // Cancel leaves PickedColor null, which Show returns as no selection.
    Setup.Button(LOC_Cancel, null, _ => DialogResult.Cancel())
        .Button(LOC_Ok, null, _ =>
        {
          PickedColor = CurrentColor;
          // Only an accepted color enters the history.
          PushHistory(CurrentColor);
          DialogResult.Accept();
        });

    // Runs after all tabs are built, because it writes to every slider, text, box and preview
    // field created above.
    UpdateControls();
    // Once the stored lists are loaded, both grids repaint; they already hold the static lists, so
    // no reassignment is needed.
    _ = LoadStoreAsync().ContinueWith(_ =>
    {
      _paletteGrid.Invalidate();
      _historyGrid.Invalidate();
    });
  }

  private void DesignTabMix(uiTabPage page)
  {
    _hueBar = page.Add<uiColorHueBar>(b =>
    {
      b.Setup.Layout_Dock_Bottom(uiAlign.Stretch)
          .Width_Fit()
          .Height("2.5x")
          .Margin("0 0.5x 0 0");
      b.OnPicked += () =>
      {
        // The hue bar changes only hue; saturation and value stay, and OnStateChanged drops the
        // exact RGB.
        _h = _hueBar.Hue;
        OnStateChanged();
      };
    });
    _svBox = page.Add<uiColorSVBox>(b =>
    {
      b.Setup.Layout_Dock_Fill()
          .Size_Fit();
      b.OnPicked += () =>
      {
        // The SV box sets saturation and value together and leaves hue unchanged.
        _s = _svBox.Sat;
        _v = _svBox.Val;
        OnStateChanged();
      };
    });
  }

  private void DesignTabNumbers(uiTabPage page)
  {
    (_slR, _txR) = AddSliderRow(page, "R", 255, () => OnRgbSliders());
    (_slG, _txG) = AddSliderRow(page, "G", 255, () => OnRgbSliders());
    (_slB, _txB) = AddSliderRow(page, "B", 255, () => OnRgbSliders());
    (_slH, _txH) = AddSliderRow(page, "H", 360, () => OnHsvSliders());
    (_slS, _txS) = AddSliderRow(page, "S", 100, () => OnHsvSliders());
    (_slV, _txV) = AddSliderRow(page, "V", 100, () => OnHsvSliders());
  }

  /// <summary>
  /// Builds one row with a label on the left, a value text on the right and a slider filling the
  /// rest; the two controls are captured in locals inside the row callback and returned as a tuple.
  /// </summary>
  private (uiColorSlider, uiText) AddSliderRow(uiTabPage page, string label, float max, System.Action onChanged)
  {
    uiColorSlider slider = null;
    uiText value = null;
    page.Add<uiObject>(row =>
    {
      row.Setup.Layout_Dock_Top(uiAlign.Stretch)
          .Width_Fit()
          .Height("3.5x")
          .Spacing("1x");
      row.Add<uiText>(t => t.Setup.Layout_Dock_Left(uiAlign.Stretch)
          .Width("3x")
          .Text(label)
          .ContentAlign(uiTextAlign.Start, uiTextAlign.Center));
      value = row.Add<uiText>(t => t.Setup.Layout_Dock_Right(uiAlign.Stretch)
          .Width("6x")
          .Text("0")
          .ContentAlign(uiTextAlign.End, uiTextAlign.Center));
      slider = row.Add<uiColorSlider>(s =>
      {
        s.Setup.Layout_Dock_Fill()
            .Size_Fit();
        s.Max = max;
        s.OnChanged += onChanged;
      });
    });
    return (slider, value);
  }

  private void DesignTabPalette(uiTabPage page)
  {
    page.Add<uiObject>(row =>
    {
      row.Setup.Layout_Dock_Bottom(uiAlign.Stretch)
          .Width_Fit()
          .Height("4x")
          .Margin("0 0.5x 0 0")
          .Spacing("1x");
      row.Add<uiButton>(b => b.Setup.Layout_Dock_Left(uiAlign.Stretch)
          .Width_Content()
          .Height_Fit()
          .Caption(LOC_AddCurrent)
          .OnClick(_ =>
          {
            // Contains compares full SKColor values, so an equal color is not added twice; only an
            // actual addition saves and repaints.
            if (!_paletteStore.Contains(CurrentColor))
            {
              _paletteStore.Add(CurrentColor);
              SaveStore();
              _paletteGrid.Invalidate();
            }
          }));
      // Load and Save use a native file picker and System.IO, so the buttons are added only
      // outside the browser.
      if (!OperatingSystem.IsBrowser())
      {
        row.Add<uiButton>(b => b.Setup.Layout_Dock_Right(uiAlign.Stretch)
            .Width_Content()
            .Height_Fit()
            .Caption(LOC_Load)
            .Margin("1x 0 0 0")
            .OnClick(async _ => await PaletteImportAsync()));
        row.Add<uiButton>(b => b.Setup.Layout_Dock_Right(uiAlign.Stretch)
            .Width_Content()
            .Height_Fit()
            .Caption(LOC_Save)
            .Margin("1x 0 0 0")
            .OnClick(async _ => await PaletteExportAsync()));
      }
      row.Add<uiText>(t => t.Setup.Layout_Dock_Fill()
          .Width_Fit()
          .Height_Fit()
          .Text(LOC_RightClickDelete)
          .FontSize("0.9f")
          .ColorForeground(SKColor.Parse("#808080"))
          .ContentAlign(uiTextAlign.End, uiTextAlign.Center));
    });
    _paletteGrid = page.Add<uiColorSwatchGrid>(g =>
    {
      g.Setup.Layout_Dock_Fill()
          .Size_Fit();
      g.CellUnit = "4.5x";
      g.Colors = _paletteStore;
      g.AllowRemove = true;
      g.OnPicked += color => SetColor(color);
      // The grid reports the removed index into the shared list; the list is changed and saved
      // here.
      g.OnRemoved += index =>
      {
        _paletteStore.RemoveAt(index);
        SaveStore();
      };
    });
  }

  /// <summary>
  /// Used by swatches and the hex field: the exact color is kept and HSV follows from it; the hex
  /// field passes updateHex false so its own text is not replaced.
  /// </summary>
  private void SetColor(SKColor color, bool updateHex = true)
  {
    _rgbExact = color;
    color.ToHsv(out _h, out _s, out _v);
    UpdateControls(updateHex);
  }

  /// <summary>
  /// Changes from the mix tab are HSV edits, so the exact RGB is dropped and CurrentColor is
  /// rebuilt from H, S and V.
  /// </summary>
  private void OnStateChanged()
  {
    _rgbExact = null;
    UpdateControls();
  }

  private void OnRgbSliders()
  {
    // Slider values are cast to byte and the new color is opaque, so any alpha from an earlier hex
    // entry is lost.
    var c = new SKColor((byte)_slR.Value, (byte)_slG.Value, (byte)_slB.Value);
    _rgbExact = c;
    c.ToHsv(out _h, out _s, out _v);
    UpdateControls();
  }

  private void OnHsvSliders()
  {
    _rgbExact = null;
    _h = _slH.Value;
    _s = _slS.Value;
    _v = _slV.Value;
    UpdateControls();
  }

  private void UpdateControls(bool updateHex = true)
  {
    var c = CurrentColor;
    _svBox.Hue = _h;
    _svBox.Sat = _s;
    _svBox.Val = _v;
    _hueBar.Hue = _h;
    _slR.Value = c.Red;
    _slG.Value = c.Green;
    _slB.Value = c.Blue;
    _slH.Value = _h;
    _slS.Value = _s;
    _slV.Value = _v;
    _txR.Setup.Text(c.Red.ToString());
    _txG.Setup.Text(c.Green.ToString());
    _txB.Setup.Text(c.Blue.ToString());
    // H, S and V texts show truncated values, e.g. a hue of 359.7 displays as 359.
    _txH.Setup.Text(((int)_h).ToString());
    _txS.Setup.Text(((int)_s).ToString());
    _txV.Setup.Text(((int)_v).ToString());
    _preview.NewColor = c;
    if (updateHex)
    {
      _sync = true;
      // The field shows RGB only; alpha is not written back even when it was typed.
      _hexInput.Text = $"#{c.Red:X2}{c.Green:X2}{c.Blue:X2}";
      _sync = false;
    }
    // záhlaví má zvolenou barvu; popisek volí kontrast podle barvy smíchané s bílým podkladem
    float af = c.Alpha / 255f;
    // Blends a channel over white by alpha; with alpha 128 (af about 0.502) a red channel of 0
    // becomes about 127.
    float flat(float ch) => ch * af + 255f * (1f - af);
    // Weighted brightness 0.299 R + 0.587 G + 0.114 B: opaque blue gives about 29, below 140, so
    // the caption is white; yellow gives about 226, so it is black.
    float lum = (0.299f * flat(c.Red) + 0.587f * flat(c.Green) + 0.114f * flat(c.Blue));
    HeaderControl.Setup.ColorBackground(c);
    CaptionControl.Setup.ColorForeground(lum < 140 ? SKColors.White : SKColors.Black);
    Invalidate();
  }

  static void PushHistory(SKColor color)
  {
    // Removing an equal entry first moves a re-picked color to the front instead of duplicating
    // it, e.g. the third entry becomes the first.
    _historyStore.Remove(color);
    _historyStore.Insert(0, color);
    while (_historyStore.Count > HISTORY_MAX)
      _historyStore.RemoveAt(_historyStore.Count - 1);
    SaveStore();
  }

  private async Task PaletteExportAsync()
  {
    try
    {
      // An empty path means the save picker was dismissed, so nothing is written.
      var path = await bbApp.Storage.PickSaveFileAsync(LOC_SavePalette, "paleta.bbpal", ["bbpal"]);
      if (string.IsNullOrEmpty(path))
        return;
      var sb = new StringBuilder();
      foreach (var c in _paletteStore)
        sb.Append('#').Append(c.Red.ToString("X2")).Append(c.Green.ToString("X2")).Append(c.Blue.ToString("X2")).Append('\n');
      System.IO.File.WriteAllText(path, sb.ToString());
    }
    catch (Exception e)
    {
      // File or picker exceptions are shown in an error dialog rather than propagated.
      await uiDialog_Error.Show(e);
    }
  }

  private async Task PaletteImportAsync()
  {
    try
    {
      // Only the first selected file is read.
      var paths = await bbApp.Storage.PickFilesAsync(LOC_LoadPalette, ["bbpal"], false);
      if (paths == null || paths.Length == 0)
        return;
      var loaded = new List<SKColor>();
      ParseColors(System.IO.File.ReadAllText(paths[0]), loaded);
      // A file with no parseable colors leaves the current palette untouched instead of clearing
      // it.
      if (loaded.Count == 0)
        return;
      _paletteStore.Clear();
      _paletteStore.AddRange(loaded);
      SaveStore();
      _paletteGrid.Invalidate();
    }
    catch (Exception e)
    {
      await uiDialog_Error.Show(e);
    }
  }

  public static async Task<SKColor?> Show(SKColor? initial = null, string caption = null)
  {
    var dlg = new uiDialog_Color(initial, caption);
    await uiEngine.Root.ShowDialog(dlg);
    return dlg.PickedColor;
  }
}
