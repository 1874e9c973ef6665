/*
 * Provides two small helpers: a lock-guarded string that several threads can read and write, and a
 * thin rounded progress bar drawn after the object's normal painting. The bar clamps Fraction to
 * 0..1 and asks for a repaint only when the clamped value changes.
 */
using System;
using SkiaSharp;

namespace lornerex.App.UI
{
  /* wait-stav vláken - sdílený stringový stav s lockem */
  public class uiWaitState_ths
  {
    private readonly object lockObj= new object();
    private string state= "";

    public string State
    {
      get { lock (lockObj) return state; }
      // Null is stored as "", so a reader never gets null.
      set { lock (lockObj) state= value ?? ""; }
    }
  }

  /* wait-bar - tenký proužek zobrazující průběh (Fraction 0..1) */
  internal class uiWaitBar: uiObject
  {
    float fraction = 0f;

    public float Fraction
    {
      get { return fraction; }
      set
      {
        // Out-of-range values are clamped: 1.4 becomes 1 and -0.2 becomes 0.
        float f= Math.Clamp(value, 0f, 1f);
        if (f == fraction) return;
        fraction= f;
        Invalidate();
      }
    }

    public uiWaitBar(string? classes= null, uiStyle? style= null) : base(classes, style)
    {
    }

    protected override void PostPaint(SKCanvas c)
    {
      base.PostPaint(c);
      SKRect rc= GetClientRect();
      if (rc.Width <= 0 || rc.Height <= 0) return;
      // A radius of half the height gives the track and the fill semicircular ends.
      float corner= rc.Height / 2;
      using (SKPaint paint= new SKPaint { IsAntialias= true, Style= SKPaintStyle.Fill })
      {
        paint.Color= Style.Theme.Color_Disabled;
        c.DrawRoundRect(rc, corner, corner, paint);
        // At zero, only the grey track is drawn.
        if (fraction > 0)
        {
          // The fill width is proportional: for a 200-wide rect and a fraction of 0.25, it ends 50
          // units from the left edge.
          SKRect barRc= new SKRect(rc.Left, rc.Top, rc.Left + rc.Width * fraction, rc.Bottom);
          paint.Color= Style.Theme.Color_Accent;
          c.DrawRoundRect(barRc, corner, corner, paint);
        }
      }
    }
  }
}
