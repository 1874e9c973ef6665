using lornerex.App.Localization;
using SkiaSharp;
using System;
using System.Collections.Generic;

namespace lornerex.App.UI
{
  /// <summary>
  /// Čtvercový box pro výběr sytosti + světlosti aktuálního odstínu (Hue).
  /// Kliknutí / drag umísťuje marker; osa X = Saturation, osa Y (shora) = Value.
  /// </summary>
  internal class uiColorSVBox : uiObject
  {
    /// <summary>Aktuální odstín 0..360 (vstup, není měněn kliky).</summary>
    public float Hue { get; set; }
    /// <summary>Vybraná sytost 0..100.</summary>
    public float Sat { get; set; }
    /// <summary>Vybraná světlost 0..100 (vrchní okraj = 100).</summary>
    public float Val { get; set; } = 100;
    /// <summary>Volá se po každé změně Sat nebo Val (klik nebo drag).</summary>
    public event Action OnPicked;
    private readonly SKPaint _fillPaint = new SKPaint { Style = SKPaintStyle.Fill };
    private readonly SKPaint _markerPaint = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = 2.0f, IsAntialias = true };
    /// <summary>Konstruktor.</summary>
    public uiColorSVBox(string? classes = null, uiStyle? style = null) : base(classes, style) { }
    /// <summary>Vykreslí gradient sytost/světlost + marker aktuální volby. Běží v PostPaint nade vším ve vlastním rectu.</summary>
    protected override void PostPaint(SKCanvas c)
    {
      base.PostPaint(c);
      SKRect r = GetClientRect();
      if (r.Width <= 0 || r.Height <= 0) return;
      // The first pass runs from white on the left to the full-saturation hue on the right, giving
      // saturation along X.
      using (SKShader hShader = SKShader.CreateLinearGradient(new SKPoint(r.Left, r.Top), new SKPoint(r.Right, r.Top), new SKColor[] { SKColors.White, SKColor.FromHsv(Hue, 100, 100) }, null, SKShaderTileMode.Clamp))
      {
        _fillPaint.Shader = hShader;
        c.DrawRect(r, _fillPaint);
      }
      // The second pass adds black from transparent at the top to opaque at the bottom over the
      // first pass, giving value along Y. The order matters: swapping the passes would tint the
      // dark areas.
      using (SKShader vShader = SKShader.CreateLinearGradient(new SKPoint(r.Left, r.Top), new SKPoint(r.Left, r.Bottom), new SKColor[] { SKColors.Black.WithAlpha(0), SKColors.Black }, null, SKShaderTileMode.Clamp))
      {
        _fillPaint.Shader = vShader;
        c.DrawRect(r, _fillPaint);
      }
      // The shader is cleared so the shared paint does not keep the disposed shader.
      _fillPaint.Shader = null;
      float mx = r.Left + (Sat / 100f) * r.Width;
      // Y is inverted, so Val 100 sits on the top edge and Val 0 on the bottom edge. In a 200 px
      // tall box, Val 25 puts the marker 150 px from the top.
      float my = r.Top + (1f - Val / 100f) * r.Height;
      _markerPaint.Color = SKColors.White;
      // A white ring inside a black ring keeps the marker visible on both light and dark parts of
      // the gradient.
      c.DrawCircle(mx, my, 6, _markerPaint);
      _markerPaint.Color = SKColors.Black;
      c.DrawCircle(mx, my, 7.5f, _markerPaint);
    }
    /// <summary>Vyzvedne sytost a světlost přímo z X/Y bodu kliku nebo dragu.</summary>
    private void Pick(SKPoint point)
    {
      SKRect r = GetClientRect();
      if (r.Width <= 0 || r.Height <= 0) return;
      // Points dragged outside the box are clamped to 0..100, so the marker never leaves the rect.
      Sat = (float)Math.Clamp((point.X - r.Left) / r.Width * 100, 0, 100);
      // This is the inverse of the marker mapping in PostPaint. A point 50 px down a 200 px box
      // gives Val 75.
      Val = (float)Math.Clamp((1 - (point.Y - r.Top) / r.Height) * 100, 0, 100);
      OnPicked?.Invoke();
      Invalidate();
    }
    /// <summary>Klik levým tlačítkem (myš) nebo prstem.</summary>
    public override void Click(uiEvent_Click evt, ref bool handled)
    {
      base.Click(evt, ref handled);
      if (evt.Source != uiTouchSource.MouseLeft && evt.Source != uiTouchSource.Finger) return;
      Pick(evt.Point);
      handled = true;
    }
    /// <summary>Drag s tlačítkem myši nebo prstem — průběžné předvolení.</summary>
    public override void Move(uiEvent_Move evt, ref bool handled)
    {
      base.Move(evt, ref handled);
      // Any pressed source counts as a drag here, unlike Click, which accepts only the left mouse
      // button and a finger.
      if (evt.Source == uiTouchSource.None) return;
      Pick(evt.EndPosition);
      handled = true;
    }
  }

  /// <summary>
  /// Vodorovný pruh 0..360°. Kliknutí / drag mění jen Hue, Sat/Val zůstávají.
  /// </summary>
  internal class uiColorHueBar : uiObject
  {
    /// <summary>
    /// Seven stops 60° apart, with 0 and 360 both red, so the gradient wraps evenly from red back
    /// to red.
    /// </summary>
    private static readonly SKColor[] _hueColors = new SKColor[] { SKColor.FromHsv(0, 100, 100), SKColor.FromHsv(60, 100, 100), SKColor.FromHsv(120, 100, 100), SKColor.FromHsv(180, 100, 100), SKColor.FromHsv(240, 100, 100), SKColor.FromHsv(300, 100, 100), SKColor.FromHsv(360, 100, 100) };
    /// <summary>Aktuální odstín 0..360.</summary>
    public float Hue { get; set; }
    /// <summary>Volá se po každé změně Hue (klik nebo drag).</summary>
    public event Action OnPicked;
    private readonly SKPaint _fillPaint = new SKPaint { Style = SKPaintStyle.Fill };
    private readonly SKPaint _markerPaint = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = 2.0f, IsAntialias = true };
    /// <summary>Konstruktor.</summary>
    public uiColorHueBar(string? classes = null, uiStyle? style = null) : base(classes, style) { }
    /// <summary>Vykreslí duhový gradient + vertikální marker. Běží v PostPaint nade vším ve vlastním rectu.</summary>
    protected override void PostPaint(SKCanvas c)
    {
      base.PostPaint(c);
      SKRect r = GetClientRect();
      if (r.Width <= 0 || r.Height <= 0) return;
      using (SKShader hShader = SKShader.CreateLinearGradient(new SKPoint(r.Left, r.Top), new SKPoint(r.Right, r.Top), _hueColors, null, SKShaderTileMode.Clamp))
      {
        _fillPaint.Shader = hShader;
        c.DrawRoundRect(r, 3, 3, _fillPaint);
        _fillPaint.Shader = null;
      }
      // Hue 180 puts the marker at the horizontal middle of the bar.
      float mx = r.Left + (Hue / 360f) * r.Width;
      _markerPaint.Color = SKColors.White;
      c.DrawLine(mx, r.Top + 1, mx, r.Bottom - 1, _markerPaint);
      _markerPaint.Color = SKColors.Black;
      c.DrawRect(mx - 2, r.Top, 4, r.Height, _markerPaint);
    }
    /// <summary>Vyzvedne Hue přímo z X bodu kliku nebo dragu.</summary>
    private void Pick(SKPoint point)
    {
      SKRect r = GetClientRect();
      if (r.Width <= 0) return;
      // Dragging past the right edge gives exactly 360. This is the same red as 0, but it is
      // stored as 360.
      Hue = (float)Math.Clamp((point.X - r.Left) / r.Width * 360, 0, 360);
      OnPicked?.Invoke();
      Invalidate();
    }
    /// <summary>Klik levým tlačítkem (myš) nebo prstem.</summary>
    public override void Click(uiEvent_Click evt, ref bool handled)
    {
      base.Click(evt, ref handled);
      if (evt.Source != uiTouchSource.MouseLeft && evt.Source != uiTouchSource.Finger) return;
      Pick(evt.Point);
      handled = true;
    }
    /// <summary>Drag s tlačítkem myši nebo prstem — průběžné předvolení.</summary>
    public override void Move(uiEvent_Move evt, ref bool handled)
    {
      base.Move(evt, ref handled);
      if (evt.Source == uiTouchSource.None) return;
      Pick(evt.EndPosition);
      handled = true;
    }
  }

  /// <summary>
  /// Horizontální pruh 0..Max s kulatým palcovým markerem.
  /// </summary>
  internal class uiColorSlider : uiObject
  {
    /// <summary>Aktuální hodnota 0..Max.</summary>
    public float Value { get; set; }
    /// <summary>Maximum (výchozí 255).</summary>
    public float Max { get; set; } = 255;
    /// <summary>Volá se po každé změně Value (klik nebo drag).</summary>
    public event Action OnChanged;
    private readonly SKPaint _trackPaint = new SKPaint { Color = SKColor.Parse("#E0E0E0"), Style = SKPaintStyle.Fill, IsAntialias = true };
    private readonly SKPaint _fillPaint = new SKPaint { Color = SKColor.Parse("#707070"), Style = SKPaintStyle.Fill, IsAntialias = true };
    private readonly SKPaint _thumbPaint = new SKPaint { Color = SKColor.Parse("#404040"), Style = SKPaintStyle.Fill, IsAntialias = true };
    /// <summary>Konstruktor.</summary>
    public uiColorSlider(string? classes = null, uiStyle? style = null) : base(classes, style) { }
    /// <summary>Vykreslí track + vyplněnou část + palcový marker. Běží v PostPaint nade vším ve vlastním rectu.</summary>
    protected override void PostPaint(SKCanvas c)
    {
      base.PostPaint(c);
      SKRect r = GetClientRect();
      if (r.Width <= 0 || r.Height <= 0) return;
      float cy = r.MidY;
      float trackH = 4;
      // A Max of zero or less pins the thumb to the left edge instead of dividing by zero.
      float ratio = Max > 0 ? (float)Math.Clamp(Value / Max, 0, 1) : 0f;
      float tx = r.Left + ratio * r.Width;
      SKRect track = new SKRect(r.Left, cy - trackH / 2f, r.Right, cy + trackH / 2f);
      c.DrawRoundRect(track, 2, 2, _trackPaint);
      // The filled part runs from the left edge to the thumb, so at Value 0 its width is zero.
      SKRect fill = new SKRect(r.Left, cy - trackH / 2f, tx, cy + trackH / 2f);
      c.DrawRoundRect(fill, 2, 2, _fillPaint);
      // palcový marker
      c.DrawCircle(tx, cy, 6, _thumbPaint);
    }
    /// <summary>Vyzvedne Value přímo z X bodu kliku nebo dragu.</summary>
    private void Pick(SKPoint point)
    {
      SKRect r = GetClientRect();
      if (r.Width <= 0) return;
      // Value is stored as the clamped fraction times Max. With Max 255, a click at 40% of the
      // width gives 102.
      Value = (float)Math.Clamp((point.X - r.Left) / r.Width, 0, 1) * Max;
      OnChanged?.Invoke();
      Invalidate();
    }
    /// <summary>Klik levým tlačítkem (myš) nebo prstem.</summary>
    public override void Click(uiEvent_Click evt, ref bool handled)
    {
      base.Click(evt, ref handled);
      if (evt.Source != uiTouchSource.MouseLeft && evt.Source != uiTouchSource.Finger) return;
      Pick(evt.Point);
      handled = true;
    }
    /// <summary>Drag s tlačítkem myši nebo prstem — průběžné předvolení.</summary>
    public override void Move(uiEvent_Move evt, ref bool handled)
    {
      base.Move(evt, ref handled);
      if (evt.Source == uiTouchSource.None) return;
      Pick(evt.EndPosition);
      handled = true;
    }
  }

  /// <summary>
  /// Mřížka uložených swatchů. Klik vybere barvu,
  /// pravý klik (myš) vyvolá odebrání swatche (jen při AllowRemove=true).
  /// </summary>
  internal class uiColorSwatchGrid : uiObject
  {
    /// <summary>Seznam swatchů v pořadí.</summary>
    public List<SKColor> Colors { get; set; } = new List<SKColor>();
    /// <summary>Velikost swatche (výchozí 2.5x).</summary>
    public string CellUnit { get; set; } = "2.5x";
    /// <summary>Volá se po kliku na swatch (picker předvolí tuhle barvu).</summary>
    public event Action<SKColor> OnPicked;
    /// <summary>Volá se po pravém kliku na swatch (předá index; grid se sám neupravuje).</summary>
    public event Action<int> OnRemoved;
    /// <summary>True = pravý klik vyvolá OnRemoved; false = swatch zůstane (panel swatchů).</summary>
    public bool AllowRemove { get; set; }
    private readonly SKPaint _fillPaint = new SKPaint { Style = SKPaintStyle.Fill, IsAntialias = true };
    private readonly SKPaint _borderPaint = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = 1.0f, Color = SKColor.Parse("#B0B0B0"), IsAntialias = true };
    /// <summary>Konstruktor.</summary>
    public uiColorSwatchGrid(string? classes = null, uiStyle? style = null) : base(classes, style) { }
    /// <summary>Velikost swatche v pixelech (z CellUnit).</summary>
    private float CellSize => ParseValue(CellUnit);
    /// <summary>Mezera mezi swatchi (0.5x).</summary>
    private float CellGap => ParseValue("0.5x");
    /// <summary>Vykreslí mřížku swatchů. Běží v PostPaint nade vším ve vlastním rectu.</summary>
    protected override void PostPaint(SKCanvas c)
    {
      base.PostPaint(c);
      SKRect r = GetClientRect();
      float sz = CellSize;
      float gap = CellGap;
      // This counts how many cells of size sz fit when each gap follows one cell; the last cell
      // needs no gap after it. With 100 px width, 25 px cells and 5 px gaps, (100+5)/30 gives 3
      // columns. At least one column is always used.
      int cols = Math.Max(1, (int)((r.Width + gap) / (sz + gap)));
      for (int i = 0; i < Colors.Count; i++)
      {
        // Swatches fill rows left to right. Rows past the bottom of the rect are still drawn; the
        // height is not limited here.
        float x = r.Left + (i % cols) * (sz + gap);
        float y = r.Top + (i / cols) * (sz + gap);
        SKRect cell = new SKRect(x, y, x + sz, y + sz);
        _fillPaint.Color = Colors[i];
        c.DrawRoundRect(cell, 3, 3, _fillPaint);
        c.DrawRoundRect(cell, 3, 3, _borderPaint);
      }
    }
    /// <summary>Vrátí index swatche pod bodem nebo -1 (mimo mřížku).</summary>
    private int HitIndex(SKPoint point)
    {
      SKRect r = GetClientRect();
      float sz = CellSize;
      float gap = CellGap;
      int cols = Math.Max(1, (int)((r.Width + gap) / (sz + gap)));
      // A point in the gap after a cell counts as that cell, because the division uses cell plus
      // gap.
      int col = (int)((point.X - r.Left) / (sz + gap));
      int row = (int)((point.Y - r.Top) / (sz + gap));
      // A point left of or above the grid gives a negative division result, which is rejected
      // here.
      if (col < 0 || col >= cols || row < 0) return -1;
      int idx = row * cols + col;
      // An index past the last swatch in a partly filled final row returns -1.
      return (idx >= 0 && idx < Colors.Count) ? idx : -1;
    }
    /// <summary>Klik na swatch: levý (myš/prst) = OnPicked; pravý (myš) = OnRemoved.</summary>
    public override void Click(uiEvent_Click evt, ref bool handled)
    {
      base.Click(evt, ref handled);
      int idx = HitIndex(evt.Point);
      if (idx < 0) return;
      if (evt.Source == uiTouchSource.MouseLeft || evt.Source == uiTouchSource.Finger)
      {
        OnPicked?.Invoke(Colors[idx]);
        handled = true;
        return;
      }
      // Removal is reported only; the list belongs to whoever handles OnRemoved. Invalidate
      // repaints in case the handler changed Colors.
      if (evt.Source == uiTouchSource.MouseRight && AllowRemove)
      {
        OnRemoved?.Invoke(idx);
        handled = true;
        Invalidate();
      }
    }
  }

  /// <summary>
  /// Box rozdělený vertikálně na starou (levou) a novou (pravou) barvu.
  /// </summary>
  internal class uiColorPreview : uiObject
  {
    /// <summary>Stará barva vlevo.</summary>
    public SKColor OldColor { get; set; }
    /// <summary>Nová barva vpravo.</summary>
    public SKColor NewColor { get; set; }
    private readonly SKPaint _fillPaint = new SKPaint { Style = SKPaintStyle.Fill };
    private readonly SKPaint _borderPaint = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = 1.0f, Color = SKColor.Parse("#B0B0B0") };
    /// <summary>Konstruktor.</summary>
    public uiColorPreview(string? classes = null, uiStyle? style = null) : base(classes, style) { }
    /// <summary>Vykreslí dvě půlky boxu (stará/nová) + obrys. Běží v PostPaint nade vším ve vlastním rectu.</summary>
    protected override void PostPaint(SKCanvas c)
    {
      base.PostPaint(c);
      SKRect r = GetClientRect();
      _fillPaint.Color = OldColor;
      // Both halves meet at MidX, so each colour takes exactly half the box. The border is drawn
      // last so it stays on top of both.
      c.DrawRect(new SKRect(r.Left, r.Top, r.MidX, r.Bottom), _fillPaint);
      _fillPaint.Color = NewColor;
      c.DrawRect(new SKRect(r.MidX, r.Top, r.Right, r.Bottom), _fillPaint);
      c.DrawRect(r, _borderPaint);
    }
  }
}
