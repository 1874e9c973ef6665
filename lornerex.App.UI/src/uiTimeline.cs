using lornerex.App.Calc;
using lornerex.App.Localization;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lornerex.App.UI
{
    public class uiTimeline : uiObject
    {
        private static class LOC
        {
            public static readonly bbLoc strWeek=new bbLoc("c9187316-e71b-475c-86b0-f4945cf19f71", "Týden", bbLocalizationPriority.High, "Week");
        }

        /// <summary>
        /// One coloured line of text inside a hint box.
        /// </summary>
        public class HintLine
        {
            public SKColor color=SKColors.White;
            public string text="";
            public HintLine(string text)
            {
                this.text = text;
            }

            public HintLine(SKColor color, string text)
            {
                this.color = color;
                this.text = text;
            }
        }
        /// <summary>
        /// A box of coloured text lines drawn next to a point; DataObject lets the caller tie it to
        /// the item it describes.
        /// </summary>
        public class HintWindow
        {
            public object DataObject;
            public List<HintLine> Lines= new List<HintLine>();

            public void WriteLine(string text)
            {
                Lines.Add(new HintLine(text));
            }
            public void WriteLine(SKColor color, string text)
            {
                Lines.Add(new HintLine(color, text));
            }

            public void WriteLine(SKColor color, DateTime CAS_OD, DateTime CAS_DO)
            {
                // Duration is rounded to whole minutes to match the minute-precision timestamps on
                // the line.
                TimeSpan trvani = (CAS_DO - CAS_OD).RoundToMinutes();
                Lines.Add(new HintLine(color, CAS_OD.ToString("dd.MM.yyyy HH:mm") + " - " + CAS_DO.ToString("dd.MM.yyyy HH:mm") + " (" + trvani.ToDHMSString() + ") "));
            }

            public void WriteLineSec(SKColor color, DateTime CAS_OD, DateTime CAS_DO)
            {
                // Same as WriteLine with a time range but with seconds precision in both the times
                // and the duration.
                TimeSpan trvani = (CAS_DO - CAS_OD).RoundToSeconds();
                Lines.Add(new HintLine(color, CAS_OD.ToString("dd.MM.yyyy HH:mm:ss") + " - " + CAS_DO.ToString("dd.MM.yyyy HH:mm:ss") + " (" + trvani.ToDHMSString() + ") "));
            }

            public void Paint(TimelinePaintContext ctx, int x,int y)
            {
                // Hint rows are spaced 20% further apart than the context line height, and the box
                // gets 4 px padding on each side (the +8).
                float lineHeight = ctx.LineHeight * 1.2f;
                float h = (lineHeight * Lines.Count) + 8;
                float w = 0;


                foreach (var line in Lines)
                {
                    float w2 = ctx.MeasureString(line.text);
                    if (w2 > w)
                        w = w2;
                }
                w += 8;

                float rectX=x+4;
                float rectY=y+4;

                // If the box would pass the right edge it is shifted left just enough that its
                // right side touches the edge.
                if ((rectX + w) > ctx.ClientRect.Width)
                    rectX = (ctx.ClientRect.Width - (rectX + w))+rectX;

                // If it would pass the bottom it is placed above the anchor point instead; the
                // clamp below keeps it from going above the top.
                if ((rectY + h) > ctx.ClientRect.Height)
                    rectY = (y - 4) - h;

                if (rectY < 0)
                    rectY = 0;

                ctx.Paint.IsStroke = false;
                ctx.Paint.Color = SKColors.Black;
                ctx.SkiaCanvas.DrawRect(rectX, rectY, w, h, ctx.Paint);

                rectX += 4; rectY += 4;
                foreach (var line in Lines)
                {
                    ctx.DrawString(rectX, rectY, line.color, line.text);
                    rectY += lineHeight;
                }
            }

            /// <summary>
            /// Clears both the lines and the associated object so the box can be reused.
            /// </summary>
            public void Clear()
            {
                DataObject = null;
                Lines.Clear();
            }
        }
        private DateTime savedTimeBegin;
        private DateTime savedTimeEnd;
        private DateTime savedSelectionTimeBegin;
        private DateTime savedSelectionTimeEnd;
        private TimeZoneInfo? timeZone;

        public uiTimeline(string? classes = null, uiStyle? style = null) : base(classes, style)
        {
            Setup.ColorBackground(new SKColor(119, 136, 153));
        }

        /// <summary>
        /// Stores only the view interval and selection; the time zone and the selected object are
        /// not saved.
        /// </summary>
        public virtual void SaveState()
        {
            savedTimeBegin = TimeBegin;
            savedTimeEnd = TimeEnd;
            savedSelectionTimeBegin = SelectionTimeBegin;
            savedSelectionTimeEnd = SelectionTimeEnd;
        }

        public virtual void LoadState()
        {
            TimeBegin = savedTimeBegin;
            TimeEnd = savedTimeEnd;
            SelectionTimeBegin = savedSelectionTimeBegin;
            SelectionTimeEnd = savedSelectionTimeEnd;
        }

        /// <summary>
        /// Časová zóna timeline. Pokud není nastavena, použije se časová zóna z bbApp.Loc, a pokud aplikace
        /// není inicializovaná, použije se UTC.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get
            {
                if (timeZone != null)
                    return timeZone;
                // The UTC fallback keeps the timeline usable before the application's localisation
                // is available.
                if (!bbApp.IsInitialized)
                    return TimeZoneInfo.Utc;
                return bbApp.Loc.TimeZone;
            }
            set
            {
                timeZone = value;
            }
        }

        /// <summary>
        /// Clears the explicit zone so the getter falls back to the application zone or UTC again.
        /// </summary>
        public void ResetTimeZone()
        {
            timeZone = null;
        }

        /// <summary>
        /// Hodnota pro ovlivnění zobrazení počátku timeline. Defaultně DateTime.Now mínus 2 roky.
        /// </summary>
        public DateTime TimeBegin { get; private set; } = DateTime.Now.AddYears(-2);
        /// <summary>
        /// Hodnota pro ovlivnění zobrazení konce timeline. Defaultně DateTime.Now
        /// </summary>
        public DateTime TimeEnd { get; private set; } = DateTime.Now;


        /// <summary>
        /// MinValue marks "no selection"; PaintSelection draws nothing while the begin has this
        /// value.
        /// </summary>
        public DateTime SelectionTimeBegin { get; set; } = DateTime.MinValue;

        public DateTime SelectionTimeEnd { get; set; }

        /// <summary>
        /// Funkce pro nastavení zobrazovaného časového rozmezí na daný počátek a konec.
        /// </summary>
        /// <param name="timeBegin">Čas počátku.</param>
        /// <param name="timeEnd">Čas konce.</param>
        /// <param name="borderProc">Procentuální velikost rámečku okolo nastaveného rozmezí.</param>
        public void SetInterval(DateTime timeBegin, DateTime timeEnd, float borderProc = 10)
        {
            // The border is a percentage of the span, added on each side. Example: a 10-day
            // interval with the default 10 grows by 1 day before and 1 day after, 12 days in
            // total.
            var diff = (timeEnd - timeBegin) * (borderProc * 0.01);

            TimeBegin = timeBegin - diff;
            TimeEnd = timeEnd + diff;
        }

        public void SetSelection(DateTime selectionTimeBegin, DateTime selectionTimeEnd, float borderProc = 0)
        {

            // With the default 0 the selection is set exactly to the given bounds.
            var diff = (selectionTimeEnd - selectionTimeBegin) * (borderProc * 0.01);

            SelectionTimeBegin = selectionTimeBegin - diff;
            SelectionTimeEnd = selectionTimeEnd + diff;
        }
        //Funkce vnitřně aplikuje zoom.
        private void ApplyZoom(float zoomKoef)
        {
            // The span is taken as double so the multiplication by the float factor does not
            // overflow long for very wide intervals.
            double tks=TimeEnd.Ticks-TimeBegin.Ticks;
            // Half the change in span goes to each side, so the zoom is centred. Example: a 10-day
            // span with factor 1.1 grows by 1 day, 12 hours added to each end; 0.9 shrinks it by
            // the same amount.
            long ticksZoom = (long)(((tks * zoomKoef) - tks) / 2);
        
            TimeBegin = TimeBegin.AddTicks(-ticksZoom);
            TimeEnd = TimeEnd.AddTicks(ticksZoom);
        }

        /// <summary>
        /// Provede přiblížní (Zoom) nastaveného intervalu.
        /// </summary>
        /// <param name="zoomKoef">Koeficient zoomu.</param>
        public override void Zoom(float zoomKoef, EventParams prms)
        {
            base.Zoom(zoomKoef, prms);
            ApplyZoom(zoomKoef);
            prms.Handled = true;
        }

        /// <summary>
        /// Metoda, která je zavolaná při události scrollování. Jako defaul provede Zoom v závislosti na hodntotě delta.
        /// </summary>
        /// <param name="delta">Hodnota, která určuje krok scrollu.</param>
        public override void Scroll(int delta, EventParams prms)
        {
            base.Scroll(delta, prms);

            // Scrolling up widens the visible span by 10% and scrolling down narrows it by 10%;
            // these factors are not exact inverses, so one step each way does not restore the span
            // exactly.
            if (delta > 0)
            {
                ApplyZoom(1.1f);
            }
                
            else
            {
                ApplyZoom(0.9f);
            }
                
        }

        public override void Move(uiEvent_Move evt, ref bool handled)
        {
            if (evt.Source == uiTouchSource.MouseRight)
            {
                // Both ends of the drag are mapped to times and the view is shifted by their
                // difference, so content follows the pointer: dragging right moves the interval
                // earlier.
                DateTime tsmStart = PaintContext.AxisX.ReverseToTime(evt.StartPosition.X);
                DateTime tsmEnd = PaintContext.AxisX.ReverseToTime(evt.EndPosition.X);

                var diff = tsmEnd - tsmStart;
                TimeBegin -= diff;
                TimeEnd -= diff;

                handled = true;
                return;
            }

            if (evt.Source == uiTouchSource.MouseLeft)
            {
                var osa = PaintContext.AxisX.ReverseToTime(evt.EndPosition.X);
                // Only the end of the selection follows the drag; the begin stays where Touch set
                // it, so dragging leftwards gives End earlier than Begin.
                SelectionTimeEnd = PaintContext.Utc(osa);

                if (OnSelectionChanged is not null)
                    OnSelectionChanged(this);

                handled = true; return;
            }
            base.Move(evt, ref handled);
        }

        public override void Touch(uiEvent_Touch evt, ref bool handled)
        {
            base.Touch(evt, ref handled);

            if (evt.Source == uiTouchSource.MouseLeft)
            {
                // The axis works in zone-local time, so the clicked point is converted to UTC
                // before it is stored as the selection.
                var osa = PaintContext.Utc( PaintContext.AxisX.ReverseToTime(evt.Point.X));
                SelectionTimeBegin = osa;
                SelectionTimeEnd = osa;

                if (OnSelectionChanged is not null)
                    OnSelectionChanged(this);

                handled = true;
            }
        }

        public object? SelectedObject { get; private set; }

        public void SelectObject(object obj, bool raiseEvent = false)
        {
            if (SelectedObject == obj) return;
            SelectedObject = obj;
            if (raiseEvent && OnSelectObject != null) OnSelectObject(this, obj);
        }

        public delegate void OnSelectObjectDelegate(object sender, object newObject);

        public event OnSelectObjectDelegate? OnSelectObject;


        public delegate void OnSelectionChangedDelegate(object sender);

        public event OnSelectionChangedDelegate? OnSelectionChanged;
        /// <summary>
        /// Per-paint state and drawing helpers. Methods that take DateTime map it through AxisX, so
        /// they need UpdateContext (or CalibrateAxis) to have run for the current frame.
        /// </summary>
        public class TimelinePaintContext
        {
            //Samplovací techniky pro obrázky. Tato defaultní zajistí ostré zobrazení obrázků ve zmenšeném stavu a hladké ve zvětšovaném stavu.
            private SKSamplingOptions samplingOptions = new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear);

            /// <summary>
            /// Komponenta Timeline, pro kterou je tento context nastaveny. To je podstatné pokud chci vykreslit objekt který se vykresluje v závislosti na vlastností kontextu.
            /// </summary>
            public uiTimeline Timeline { get; private set; }
            /// <summary>
            /// SKCanvas pro vykreslování.
            /// </summary>
            public SKCanvas SkiaCanvas { get; private set; }
            /// <summary>
            /// Klientská oblast vykreslování (Z celé oblasti canvasu se odečítají patičky a horní části informující o čase)
            /// </summary>
            public SKRect ClientRect { get; private set; }
            /// <summary>
            /// souřadnice myši.
            /// </summary>
            public SKPoint MousePosition { get; private set; }

            public DateTime CursorTime { get; private set; }

            /// <summary>
            /// bbRescaler pro osu X. Reprezentuje vztah které času, na kterém X souřadnici. Rekalibrace osy se
            /// provádí v okamţiku kdy se spustí UpdateContext(). Bez zavolání této metody nefungují pomocné
            /// metody, které využívají kontextu ke kreslení.
            ///
            /// </summary>
            public bbRescaler AxisX { get; private set; } = new bbRescaler();


            /// <summary>
            /// Rezerovaný objekt pro visuální prvky. Je vedle kontextu timeline k dispozici vždy.
            /// </summary>
            public SKPaint Paint { get; private set; } = new SKPaint();

            public uiFont Font { get; } = new uiFont();

            public float LineHeight { get; private set; } = 10;

            public TimeZoneInfo TimeZone { get; set; } = TimeZoneInfo.Local;
            
            /// <summary>
            /// Metoda, která musí být volaná před každým vykreslováním. Provádí kalibraci osy X, což je podstatné pro 
            /// pomocné metody, které se spolléhají na kalibrovaný stav.
            /// </summary>
            /// <param name="canvas">Canvas, který je k dipozici pro kreslení.</param>
            /// <param name="font">Font, který se používá pro kreslení.</param>
            /// <param name="clientRect">Klientská oblast, která je k dispozici pro kreslení</param>
            /// <param name="mousePosition">Poslední známá pozice myši (pokud je myš uvnitř UI kontrolu, jinak sou hodnoty XY MaxValue)</param>
            public virtual void UpdateContext(uiTimeline timeline, SKCanvas canvas, uiFont font, SKRect clientRect, SKPoint mousePosition)
            {
                Timeline = timeline;
                // The zone is copied from the timeline on every update, so a value set directly on
                // the context only lasts until the next paint.
                TimeZone = timeline.TimeZone;
                SkiaCanvas = canvas;
                ClientRect = clientRect;
                MousePosition = mousePosition;
                Font.AssignFrom(font);
                // Line height is 1.35 times the font height; the scale rows and hint boxes are
                // spaced by it.
                LineHeight = font.XSize.Height * 1.35f;

                // The axis is calibrated in the timeline's time zone, not UTC: TimeBegin/TimeEnd
                // are converted with Loc, so every DateTime passed to the drawing helpers must
                // already be zone-local.
                CalibrateAxis(Loc(timeline.TimeBegin), Loc(timeline.TimeEnd));
               
                // CursorTime is read back from the freshly calibrated axis, so it is a zone-local
                // time; when the mouse is outside the control the position is MaxValue and the
                // result is far past the visible range.
                CursorTime = AxisX.ReverseToTime(MousePosition.X);
            }

            /// <summary>
            /// Metoda pro výpočet lokálního času, z utc časového bodu s ohledem na aktuální nastavení.
            /// </summary>
            public DateTime Loc(DateTime utcTime)
            {
                // The kind is forced to Utc so ConvertTimeFromUtc accepts values of any kind; a
                // Local or Unspecified value is treated as if it were UTC without shifting it.
                utcTime = DateTime.SpecifyKind(utcTime, DateTimeKind.Utc);
                return TimeZoneInfo.ConvertTimeFromUtc(utcTime, TimeZone);
            }

            public DateTime Utc(DateTime timeZoneTime)
            {
                // The kind is cleared so ConvertTimeToUtc interprets the value in TimeZone rather
                // than by its own kind.
                timeZoneTime = DateTime.SpecifyKind(timeZoneTime, DateTimeKind.Unspecified);

                // A wall-clock time that falls in a spring-forward gap does not exist in the zone
                // and conversion would throw; moving it one hour later assumes the gap is one hour
                // long.
                if (TimeZone.IsInvalidTime(timeZoneTime))
                {
                    timeZoneTime = timeZoneTime.AddHours(1);
                    Console.WriteLine("Zvolený čas byl neplatný. Posunut na nejbližší platný čas: " + timeZoneTime.ToString());
                }
                return TimeZoneInfo.ConvertTimeToUtc(timeZoneTime, TimeZone);
            }



            /// <summary>
            /// Pokud je potřeba jinak implementovat kalibraci osy X v odvozeném kontextu. Tato metoda musí být volaná povinně.
            /// </summary>
            public virtual void CalibrateAxis(DateTime timeBegin, DateTime timeEnd)
            {
                AxisX.Calibrate(timeBegin, timeEnd, ClientRect.Left, ClientRect.Right);
            }


            /// <summary>
            /// Z osovou souřadnicí x vypočítá času. Výpočet je prováděn podle kalibrace v metodě CalibrateAxis.
            /// </summary>
            /// <param name="x">Osová souřadnice x.</param>
            public DateTime XToTime(float x)
            {
                return AxisX.ReverseToTime(x);
            }

            /// <summary>
            /// Pro vybraný řetězec zjistí v aktuálním kontextu o letterspacingu a písmu o velikosti v kontextu uložené.
            /// </summary>
            /// <param name="str">Řetězec, který se měří.</param>
            /// <returns>Vrátí šířku řetězce v "pixelech".</returns>
            public float MeasureString(string str)
            {
                return Font.MeasureString(str);
            }
            public void DrawImage(uiBitmapResource img, SKRect rect)
            {
                Paint.IsAntialias = true;
                SkiaCanvas.DrawImage(img.Image, rect, samplingOptions, Paint);
            }
            /// <summary>
            /// Nakreslí čáru s definovanou barvou.
            /// </summary>
            /// <param name="color">Barva čáry.</param>
            /// <param name="x">Počáteční x.</param>
            /// <param name="y">Počáteční y.</param>
            /// <param name="xx">Koncové x.</param>
            /// <param name="yy">Koncové y</param>
            public void DrawLine(SKColor color, float x, float y, float xx, float yy)
            {
                Paint.Color = color;
                Paint.IsStroke = true;
                SkiaCanvas.DrawLine(x, y, xx, yy, Paint);
            }


            /// <summary>
            /// Nakreslí linii s definovanou barvou čáry.
            /// </summary>
            /// <param name="color">Barva čáry.</param>
            /// <param name="timeX">Start čáry času.</param>
            /// <param name="y">Start čáry souřadnice y</param>
            /// <param name="timeXX">Konec čáry času.</param>
            /// <param name="yy">Konec čáry souřadnice y.</param>
            public void DrawLine(SKColor color, DateTime timeX, float y, DateTime timeXX, float yy)
            {
                // Lines wholly outside the calibrated range are skipped; one that only partly
                // overlaps is still drawn and runs past the edge.
                if (timeX > AxisX.InputEndTime)
                    return;

                if (timeXX < AxisX.InputStartTime)
                    return;
                Paint.Color = color;
                Paint.IsStroke = true;

                float x = (float)AxisX.TransformTime(timeX), xx = (float)AxisX.TransformTime(timeXX);

                SkiaCanvas.DrawLine(x, y, xx, yy, Paint);
            }

            /// <summary>
            /// Nakreslí text na časově danou souřadnici.
            /// </summary>
            /// <param name="color">Barva textu.</param>
            /// <param name="timeX">Čas konstantní souřadnice x.</param>
            /// <param name="y">Kontantá souřadnice y.</param>
            /// <param name="text">Text, který má být vykreslovaný.</param>
            public void DrawString(SKColor color, DateTime timeX, float y, string text)
            {
                // The antialias flag is saved and restored because the shared Paint is also used
                // by callers that turn it off.
                bool ia = Paint.IsAntialias;
                this.Paint.Color = color;
                this.Paint.IsStroke = false;
                Paint.IsAntialias = true;
                float x = (float)AxisX.TransformTime(timeX);
                // The y argument is the top of the text; adding the font size moves it to the
                // baseline that DrawText expects.
                SkiaCanvas.DrawText(text, x, y + Font.Size, Font.NativeFont, this.Paint);
                Paint.IsAntialias = ia;
            }


            public void DrawString(float x, float y, SKColor color, string text)
            {
                bool ia = Paint.IsAntialias;
                this.Paint.IsStroke = false;
                Paint.IsAntialias = true;
                this.Paint.Color = color;
                SkiaCanvas.DrawText(text, x, y + Font.Size, Font.NativeFont, this.Paint);
                Paint.IsAntialias = ia;
            }

            /// <summary>
            /// True when the pixel width between the two times can hold the measured text.
            /// </summary>
            public bool CheckStringSize(DateTime timeX, DateTime timeXX, string text)
            {
                float measSz = MeasureString(text);
                return AxisX.TransformSize(timeX, timeXX) >= measSz;
            }

            /// <summary>
            /// Nakreslí řetězec od bodu timeX do bodu timeXX. 
            /// </summary>
            /// <param name="color">Barva řetezce.</param>
            /// <param name="timeX">Čas počátku.</param>
            /// <param name="y">Konstanta souřadnice y.</param>
            /// <param name="timeXX">Čas konce.</param>
            /// <param name="text">Text, který chci zobrazit.</param>
            public void DrawString(SKColor color, DateTime timeX, float y, DateTime timeXX, string text, string? altText=null, bool alignLeft = false)
            {
                if (timeX > AxisX.InputEndTime)
                    return;

                if (timeXX < AxisX.InputStartTime)
                    return;

                // Left alignment clamps the start to the visible edge so a label whose period
                // began off-screen stays visible.
                if (alignLeft)
                {
                    if (timeX < AxisX.InputStartTime)
                        timeX = AxisX.InputStartTime;
                }

                // If the main text does not fit, the alternative is tried; if neither fits,
                // nothing is drawn.
                if (!CheckStringSize(timeX, timeXX, text))
                {
                    if (altText == null)return ;
                    if (!CheckStringSize(timeX, timeXX, altText)) return;
                    text = altText;
                }

                DrawString(color, timeX, y, text);
            }

            /// <summary>
            /// Vyplní obdélník vybranou barvou.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="x">Konstrukční souřadnice x.</param>
            /// <param name="y">Konstrukční souřadnice y.</param>
            /// <param name="width">Šířka obdélníku.</param>
            /// <param name="height">Výška obdélníku.</param>
            public void FillRectangle(SKColor color, float x, float y, float width, float height)
            {
                this.Paint.IsStroke = false;
                this.Paint.IsAntialias = false;
                this.Paint.Color = color;
                this.SkiaCanvas.DrawRect(x, y, width, height, Paint);


            }
            /// <summary>
            /// Vyplní obdélník danou barvou.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="rect">Plocha obdélníku.</param>
            public void FillRectangle(SKColor color,SKRect rect)
            {
                Paint.IsStroke = false;
                Paint.IsAntialias = false;
                Paint.Color = color;
                SkiaCanvas.DrawRect(rect, Paint);

            }
            /// <summary>
            /// Vykreslí kruh s danou barvou. Kruh je zobrazen uvnitř plochy obdélníka.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="rect">Obdélník, ve kterém se má kruh vykreslit.</param>
            public void FillCircle(SKColor color, SKRect rect)
            {
                Paint.IsStroke = false;
                Paint.IsAntialias = false;
                Paint.Color = color;
                SkiaCanvas.DrawCircle(rect.MidX, rect.MidY, rect.Width / 2, Paint);

            }



            /// <summary>
            /// Vykreslí vybranou barvou kruh s definovanými parametry.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="x">Prostorový parametr x kruhu.</param>
            /// <param name="y">Prostorový parametr y kruhu.</param>
            /// <param name="radius">Poloměr kruhu.</param>
            public void FillCircle(SKColor color, DateTime x, float y, float radius)
            {
                if (x > AxisX.InputEndTime)
                    return;

                // Unlike the range helpers, a point exactly outside either end is skipped, so a
                // marker is never drawn off the axis.
                if (x < AxisX.InputStartTime)
                    return;
                float xx = (float)AxisX.TransformTime(x);
                // A temporary paint keeps antialiasing on here without changing the shared Paint.
                using (SKPaint p = new SKPaint())
                {
                    p.IsAntialias = true;
                    p.Color = color;
                    p.IsStroke = false;

                    SkiaCanvas.DrawCircle(xx, y, radius, p);
                }
            }
            public void FillCircle(SKColor color, DateTime x, float y, float radius, SKPaint p)
            {
                if (x > AxisX.InputEndTime)
                    return;

                if (x < AxisX.InputStartTime)
                    return;
                float xx = (float)AxisX.TransformTime(x);

                SkiaCanvas.DrawCircle(xx, y, radius, p);
            }

            /// <summary>
            /// Vykreslí do rámečku (rect) trojúhelník pomocí dané barvy.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="rect">Obdélník, ve kterém bude trojúhelník vykreslen (na středovou souřadnici x)</param>
            public void DrawTriangle(SKColor color, SKRect rect)
            {
                Paint.IsAntialias = true;
                SKPoint A = new SKPoint(rect.Left, rect.Top);
                SKPoint B = new SKPoint(rect.Right, rect.Top);
                SKPoint C = new SKPoint(rect.MidX, rect.Bottom);

                using (SKPath tri = new SKPath())
                {
                    tri.MoveTo(A);
                    tri.LineTo(B);
                    tri.LineTo(C);
                    tri.Close();
                    Paint.IsStroke = false;
                    Paint.Color = color;
                    SkiaCanvas.DrawPath(tri, Paint);
                    // The outline is drawn in a darker shade of the fill colour, over the filled
                    // triangle.
                    Paint.IsStroke = true;
                    Paint.Color = color.ChangeColorBrightness(-0.5f);
                    SkiaCanvas.DrawPath(tri, Paint);

                }
            }

            /// <summary>
            /// Vykreslí trojúhelník s definovanými parametry pomocí vybrané barvy.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="x">Start x.</param>
            /// <param name="y">Start y.</param>
            /// <param name="size">Velikost rámečku trojúhelníku.</param>
            public void DrawTriangle(SKColor color, DateTime x, float y, float size)
            {
                if (x > AxisX.InputEndTime)
                    return;

                if (x < AxisX.InputStartTime)
                    return;
                float xx = (float)AxisX.TransformTime(x);
                // The triangle is two-thirds of size wide and size tall, with its point downward
                // at xx.
                float halfSize = size / 3;
                SKRect rect = new SKRect(xx - halfSize, y, xx + halfSize, y + size);
                DrawTriangle(color, rect);
            }
            /// <summary>
            /// Draws a right triangle with its vertical edge at x; there is no check against the
            /// visible range.
            /// </summary>
            public void FillFlag(SKColor color, DateTime x, float y, DateTime xx, float yy)
            {
                Paint.IsAntialias = true;
                SKPoint A, B, C;
                float xf = (float)AxisX.TransformTime(x);
                float xxf = (float)AxisX.TransformTime(xx);

                A = new SKPoint(xf, y);
                B = new SKPoint(xxf, yy);
                C = new SKPoint(xf, yy);

                using (SKPath tri = new SKPath())
                {
                    tri.MoveTo(A);
                    tri.LineTo(B);
                    tri.LineTo(C);
                    tri.Close();
                    Paint.IsStroke = false;
                    Paint.Color = color;
                    SkiaCanvas.DrawPath(tri, Paint);

                }
            }

            /// <summary>
            /// Metoda pro vykreslení obrysu obdélníku s definovanou barvou.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="x">x konstrukční obdélníka.</param>
            /// <param name="y">y konstrukční obdélníka.</param>
            /// <param name="width">šířka konstrukčního obdélníka.</param>
            /// <param name="height">výška konstrukčního obdélníka.</param>
            public void DrawRectangle(SKColor color, float x, float y, float width, float height)
            {
                this.Paint.IsStroke = true;
                this.Paint.IsAntialias = false;
                this.Paint.Color = color;
                this.SkiaCanvas.DrawRect(x, y, width, height, Paint);


            }

            /// <summary>
            /// Vykreslí obdélník pomocí dané barvy v závislosti na času a souřadnici y.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="x">Čas počátku obdélníku.</param>
            /// <param name="y">Souřadnice y obdélníku.</param>
            /// <param name="xx">Čas konce obdélníka.</param>
            /// <param name="yy">Souřadnice y konce obdélníka. </param>
            public void DrawRectangle(SKColor color, DateTime x, float y, DateTime xx, float yy)
            {
                if (x > AxisX.InputEndTime)
                    return;

                if (xx < AxisX.InputStartTime)
                    return;
                this.Paint.IsStroke = true;
                this.Paint.IsAntialias = false;
                Paint.Color = color;
                float xf = (float)AxisX.TransformTime(x);
                float xxf = (float)AxisX.TransformTime(xx);
                this.SkiaCanvas.DrawRect(xf, y, xxf - xf, yy - y, Paint);
            }


            /// <summary>
            /// Vykreslí vyplněný obdélník pomocí dané barvy v závislosti na času a souřadnici y.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="x">Čas počátku obdélníku.</param>
            /// <param name="y">Souřadnice y obdélníku.</param>
            /// <param name="xx">Čas konce obdélníka.</param>
            /// <param name="yy">Souřadnice y konce obdélníka. </param>
            public void FillRectangle(SKColor color, DateTime x, float y, DateTime xx, float yy)
            {
                if (x > AxisX.InputEndTime)
                    return;

                if (xx < AxisX.InputStartTime)
                    return;
                this.Paint.IsStroke = false;
                this.Paint.IsAntialias = false;
                Paint.Color = color;
                float xf = (float)AxisX.TransformTime(x);
                float xxf = (float)AxisX.TransformTime(xx);
                this.SkiaCanvas.DrawRect(xf, y, xxf - xf, yy - y, Paint);
            }

            /// <summary>
            /// Vykreslí vyplněný obdélník s popiskem uvnitř.
            /// </summary>
            /// <param name="color">Barva vykreslování.</param>
            /// <param name="x">Čas počátku.</param>
            /// <param name="y">Konstantní souřadnice y.</param>
            /// <param name="xx">Čas konce.</param>
            /// <param name="yy">Konstantní souřadnice y konce.</param>
            /// <param name="caption">Primární popisek, který je vykreslený..</param>
            /// <param name="captionColor">Barva textu primárního popisku.</param>
            /// <param name="altCaption">Alternativní popisek, který je zobrazen, pokud by se nevešel primární.</param>
            /// <param name="minPixWidth">Minimální šířka obdélníka v pixelech, do které se vejde text. Pokud je menší, popisek se nevykresluje.</param>
            public void FillRectangle(SKColor color, DateTime x, float y, DateTime xx, float yy, string caption, SKColor captionColor, string? altCaption = null, float minPixWidth = 0)
            {

                if (x > AxisX.InputEndTime)
                    return;

                if (xx < AxisX.InputStartTime)
                    return;
                float xf = (float)AxisX.TransformTime(x);
                float xxf = (float)AxisX.TransformTime(xx);
                //poloha

                this.Paint.IsStroke = false;
                this.Paint.IsAntialias = false;
                Paint.Color = color;

                SkiaCanvas.DrawRect(xf, y, xxf - xf, yy - y, Paint);

                //Nakreslím řetězec

                float pX = Math.Max(xf, this.ClientRect.Left);
                float rW = Math.Min(xxf, this.ClientRect.Right) - pX;
                // Bars narrower on screen than minPixWidth get no caption at all.
                if (rW < minPixWidth) return;

                // Half a font size of margin on each side; the text must fit in what is left.
                float margin = Font.Size / 2;
                float avaW = rW - (2 * margin);

                string? text=null;
                if (MeasureString(caption) <= avaW)
                {
                    text = caption;
                }
                else
                if (altCaption != null)
                {
                    if (MeasureString(altCaption) <= avaW)
                        text = altCaption;
                }

                if (text == null) return;

                // Centres one line of text vertically in the bar.
                float pY = y + (yy - y - LineHeight) / 2;

                DrawString(pX + margin, pY, captionColor, text);

            }
            public void FillRectangle(SKPaint p, DateTime x, float y, DateTime xx, float yy)
            {
                if (x > AxisX.InputEndTime)
                    return;

                if (xx < AxisX.InputStartTime)
                    return;
                float xf = (float)AxisX.TransformTime(x);
                float xxf = (float)AxisX.TransformTime(xx);
                this.SkiaCanvas.DrawRect(xf, y, xxf - xf, yy - y, p);
            }

        }

        public TimelinePaintContext PaintContext { get;  set; } = new TimelinePaintContext();

        public delegate void OnPaintTimelineDelegate(TimelinePaintContext c);

        public event OnPaintTimelineDelegate? OnPaintTimeline;


        private SKColor YearsColor { get; set; } = new SKColor(0, 255, 0);
        private SKColor MonthColor { get; set; } = new SKColor(0, 255, 0);
        private SKColor WeekColor { get; set; } = new SKColor(0, 255, 0);
        private SKColor DayColor { get; set; } = SKColors.White;
        private SKColor HourColor { get; set; } = SKColors.Yellow;
        private SKColor CursorColor { get; set; } = SKColors.Lime;
        private SKColor SelectionCursorColor { get; set; } = SKColors.White.WithAlpha(128);
        private SKColor SelectionColor { get; set; } = SKColors.White.WithAlpha(64);

        private void PaintYears(TimelinePaintContext c, ref float top)
        {

            // The range is extended to whole years, starting at the year holding the visible start
            // and ending one year after the year holding the visible end, so partly visible years
            // get their line and label.
            DateTime ouStart = c.AxisX.InputStartTime.StartOfTheYear(), ouEnd = c.AxisX.InputEndTime.StartOfTheYear().AddYears(1);

            c.Paint.StrokeWidth = 0;

            for (; ouStart < ouEnd; ouStart = ouStart.AddYears(1))
            {
                c.DrawLine(YearsColor, ouStart, top, ouStart, c.ClientRect.Bottom);
                c.DrawString(YearsColor, ouStart, top, $" {ouStart.Year} ");
            }
            top += c.LineHeight;

        }
        private void PaintMonths(TimelinePaintContext c, ref float top)
        {
            DateTime ouStart = c.AxisX.InputStartTime.StartOfTheMonth(), ouEnd = c.AxisX.InputEndTime.StartOfTheMonth().AddMonths(1);

            c.Paint.IsStroke = true;
            c.Paint.StrokeWidth = 0;


            for (; ouStart < ouEnd; ouStart = ouStart.AddMonths(1))
            {
                c.DrawLine(MonthColor, ouStart, top, ouStart, c.ClientRect.Bottom);
                c.DrawString(MonthColor, ouStart, top, ouStart.AddMonths(1), $" {ouStart.MonthName()}({ouStart.Month}) ", $" {ouStart.Month}. ");
            }
            top += c.LineHeight;
        }
        private void PaintWeeks(TimelinePaintContext c, ref float top)
        {
            DateTime ouStart = c.AxisX.InputStartTime.StartOfTheWeek(), ouEnd = c.AxisX.InputEndTime.StartOfTheWeek().AddDays(7);
            // The whole week row is skipped when one week is too narrow for the widest label; the
            // sample uses two digits for the week number.
            if (!c.CheckStringSize(ouStart, ouStart.AddDays(7d), $" {LOC.strWeek} 99.")) return;


            c.Paint.StrokeWidth = 0;

            for (; ouStart < ouEnd; ouStart = ouStart.AddDays(7))
            {
                c.DrawLine(WeekColor, ouStart, top, ouStart, c.ClientRect.Bottom);
                c.DrawString(WeekColor, ouStart, top , ouStart.AddDays(7), $" {LOC.strWeek} {ouStart.WeekOfTheYear()}.");
            }
            top += c.LineHeight;

        }

        private void PaintDayOfTheWeek(TimelinePaintContext c, ref float top)
        {
            DateTime ouStart = c.AxisX.InputStartTime.StartOfTheDay(), ouEnd = c.AxisX.InputEndTime.StartOfTheDay().AddDays(1);

            // The day row is shown only when a day is wide enough for a two-digit sample; the same
            // check is done for hours below.
            if (!c.CheckStringSize(ouStart, ouStart.AddDays(1), " 33 ")) return;

            c.Paint.StrokeWidth = 0;

            for (; ouStart < ouEnd; ouStart = ouStart.AddDays(1))
            {
                c.DrawLine(DayColor, ouStart, top, ouStart, c.ClientRect.Bottom);
                c.DrawString(DayColor, ouStart, top , ouStart.AddDays(1), $" {ouStart.Day}{ouStart.DayShortName()} ", $" {ouStart.Day} ");
            }
            // Each row that is drawn moves top down by one line; rows skipped early leave top
            // unchanged so the next row moves up.
            top = top + c.LineHeight;
        }



        private void PaintHours(TimelinePaintContext c, ref float top)
        {
            DateTime ouStart = c.AxisX.InputStartTime.StartOfTheHour(), ouEnd = c.AxisX.InputEndTime.StartOfTheHour().AddHours(1);

            if (!c.CheckStringSize(ouStart, ouStart.AddHours(1), " 88 ")) return;

            c.Paint.StrokeWidth = 0;

            for (; ouStart < ouEnd; ouStart = ouStart.AddHours(1))
            {
                c.DrawLine(HourColor, ouStart, top, ouStart, c.ClientRect.Bottom);
                c.DrawString(HourColor, ouStart, top , ouStart.AddHours(1), $" {ouStart.Hour:D2} ");
            }
            top += c.LineHeight;

        }

        /// <summary>
        /// Override point for derived timelines, called after the scale rows with top below the
        /// last one drawn.
        /// </summary>
        protected virtual void PaintTimelineContent(TimelinePaintContext c, ref float top)
        {

        }

        private void PaintSelection(TimelinePaintContext c)
        {
            if (SelectionTimeBegin == DateTime.MinValue) return;
            // Selection times are stored as UTC (Touch and Move convert with Utc), so they go back
            // through Loc before mapping to X; the -1/+1 widen the band so the edge lines sit just
            // outside the selected span.
            float x = (float)c.AxisX.TransformTime(c.Loc(SelectionTimeBegin))-1;
            float x2 = (float)c.AxisX.TransformTime(c.Loc(SelectionTimeEnd))+1;
            c.DrawLine(SelectionCursorColor, x, c.ClientRect.Top, x,c.ClientRect.Bottom);
            c.DrawLine(SelectionCursorColor, x2, c.ClientRect.Top, x2, c.ClientRect.Bottom);

            c.FillRectangle(SelectionColor, x, c.ClientRect.Top, x2-x,c.ClientRect.Height);
        }

        private void PaintMousePosition(TimelinePaintContext c)
        {
            c.DrawLine(CursorColor, c.MousePosition.X, c.ClientRect.Top, c.MousePosition.X, c.ClientRect.Bottom);

            c.DrawString(c.MousePosition.X, c.ClientRect.Top, CursorColor, $"{c.CursorTime:g} - {TimeZone}");
        }

        HintWindow hintWindow= new HintWindow();

        /// <summary>
        /// Order matters: the context is updated first so the axis is calibrated, then scales,
        /// content and event handlers are painted, and the selection and cursor last so they lie on
        /// top.
        /// </summary>
        protected override void PrePaint(SKCanvas c)
        {
            base.PrePaint(c);


            SKRect clientRect = GetClientRect();
            // The mouse position is converted to control coordinates because the axis is
            // calibrated on the client rect.
            SKPoint mousePosition = MapScreenToLocal(uiEngine.Input.MousePosition);

            PaintContext.UpdateContext(this, c, Theme.Font, clientRect, mousePosition);

            PaintContext.Paint.IsAntialias = false;
            // One line is left free at the top for the cursor time text drawn by
            // PaintMousePosition.
            float top = PaintContext.ClientRect.Top + PaintContext.LineHeight;

            PaintYears(PaintContext, ref top);
            PaintMonths(PaintContext, ref top);
            PaintWeeks(PaintContext, ref top);
            PaintDayOfTheWeek(PaintContext, ref top);
            PaintHours(PaintContext, ref top);
            PaintTimelineContent(PaintContext, ref top);

            if (OnPaintTimeline != null) OnPaintTimeline(PaintContext);
            PaintSelection(PaintContext);
            PaintMousePosition(PaintContext);
        }
    }
}
