/*
 * Draws a zoomable timeline tree of drivers, vehicles and company dashboards, with a row of
 * toolbar buttons painted over it after each paint. Each node class builds its data lists once in
 * its constructor. During painting, each node draws into its head and body areas and moves a
 * shared `top` coordinate down by reference, so each band lands below the one before it. Some
 * nodes also store the vertical bounds they painted, and their later touch handlers use those
 * bounds to decide which tooltips to write. Static helpers collect and draw driver-card events,
 * nation intervals and place markers, and several node types share them. The nested paint context
 * adds interval, bar, message and activity drawing, and clips work to the visible time range.
 */
using TextResources;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.AppDesign;
using lornerex.NorvaBex;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Reporter;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.App.TimelinePages
{
    internal class WelmerioTimeline : uiTimelineTree<WelmerioTimeline.TimelineContext>
    {
        /// <summary>
        /// The time zone id is saved as a persisted setting. An empty value means no zone override,
        /// so both loading and selecting leave the control's current zone alone when the stored id
        /// is empty.
        /// </summary>
        private static readonly bbSetting<string> TimeZoneSetting = new bbSetting<string>(StringTable.TimeZoneSettingName(), StringTable.TimeZoneSettingDefault(), StringTable.TimeZoneSettingDescription());

        /// <summary>
        /// When this is null, no zoom-to-fit button is added. When it returns null, clicking that
        /// button does nothing.
        /// </summary>
        public Func<(DateTime, DateTime)?> GetFitInterval;
        /// <summary>
        /// When this is null, the extra toolbar button is not drawn and cannot be clicked.
        /// </summary>
        public Action ExtraAction;
        /// <summary>
        /// Hit areas of the toolbar buttons, rebuilt on every PostPaint. Clicks and hover checks
        /// therefore always use the layout that was painted last, and the list stays empty before
        /// the first paint.
        /// </summary>
        private readonly List<(SKRect Rect, Action Click)> buttons = new List<(SKRect Rect, Action Click)>();
        /// <summary>
        /// The rectangle under the pointer, or empty. It is compared by value against each freshly
        /// computed button rectangle. This works only because the same inputs give the same
        /// rectangles on every paint.
        /// </summary>
        private SKRect hoverRect = SKRect.Empty;

        public WelmerioTimeline(string name = null, uiStyle style = null) : base(name, style)
        {
            // The returned task is not awaited, so construction finishes first. A stored zone
            // takes effect later, when the setting read completes and LoadTimeZone invalidates the
            // control.
            LoadTimeZone();
        }

        public (DateTime, DateTime)? FocusInterval { get; set; }

        /// <summary>
        /// Dims everything outside FocusInterval with translucent black, leaving the focused span
        /// clear. Example: with the client area from x=0 to x=800 and focus edges at 200 and 500,
        /// it shades 0–200 and 500–800. When an edge falls outside the view, Math.Min and Math.Max
        /// clamp the shaded rectangle to the client area.
        /// </summary>
        private void PaintFocus(SKCanvas canvas)
        {
            if (!FocusInterval.HasValue)
                return;
            TimelineContext context = PaintContext;
            SKRect rect = context.ClientRect;
            // Focus times go through Loc before the axis transform, matching how the other painted
            // items are positioned in the selected time zone.
            float begin = (float)context.AxisX.TransformTime(context.Loc(FocusInterval.Value.Item1));
            float end = (float)context.AxisX.TransformTime(context.Loc(FocusInterval.Value.Item2));
            using (SKPaint paint = new SKPaint())
            {
                paint.Style = SKPaintStyle.Fill;
                paint.Color = SKColors.Black.WithAlpha(80);
                if (begin > rect.Left)
                    canvas.DrawRect(new SKRect(rect.Left, rect.Top, Math.Min(begin, rect.Right), rect.Bottom), paint);
                if (end < rect.Right)
                    canvas.DrawRect(new SKRect(Math.Max(end, rect.Left), rect.Top, rect.Right, rect.Bottom), paint);
            }
        }

        /// <summary>
        /// The overlay is drawn after the base timeline so the focus shading and the buttons sit on
        /// top of the tree. The button list is cleared here so that stale hit areas never survive a
        /// layout change.
        /// </summary>
        protected override void PostPaint(SKCanvas canvas)
        {
            base.PostPaint(canvas);
            PaintFocus(canvas);
            buttons.Clear();
            // Size, margin and padding are parsed from string resources on every paint. Changing
            // those resources changes both the drawing and the click areas together.
            float size = ParseValue(StringTable.ButtonSize());
            float margin = ParseValue(StringTable.ButtonMargin());
            float padding = ParseValue(StringTable.ButtonPadding());
            float x = margin;

            if (GetFitInterval != null)
            {
                AddButton(TimelineImages.ZoomToFit.Bitmap, () =>
                {
                    (DateTime, DateTime)? interval = GetFitInterval?.Invoke();
                    if (interval.HasValue)
                        SetInterval(interval.Value.Item1, interval.Value.Item2, 5f);
                });
            }
            AddButton(TimelineImages.ZoomOut.Bitmap, () => Zoom(1.4));
            // The factor is exactly 1/1.4, so one zoom-in click undoes one zoom-out click around
            // the same centre.
            AddButton(TimelineImages.ZoomIn.Bitmap, () => Zoom(0.7142857142857143));
            // Panning moves by a quarter of the visible span. Example: a 4-hour view shifts by 1
            // hour per click.
            AddButton(TimelineImages.MoveLeft.Bitmap, () => Pan(-0.25));
            AddButton(TimelineImages.MoveRight.Bitmap, () => Pan(0.25));
            AddButton(TimelineImages.TimeZone.Bitmap, () => SelectTimeZone());
            if (ExtraAction != null)
                AddButton(TimelineImages.Extra.Bitmap, () => ExtraAction?.Invoke());

            // A local function that draws one button and captures x, so each call places its
            // button to the right of the previous one. Example: with size 24, margin 8 and padding
            // 4, the first button covers x 8–32 and the next starts at 44.
            void AddButton(uiBitmapResource bitmap, Action action)
            {
                SKRect rect = new SKRect(x, margin, x + size, margin + size);
                using (SKPaint paint = new SKPaint())
                {
                    paint.Style = SKPaintStyle.Fill;
                    paint.IsAntialias = true;
                    // Alpha 140 marks the hovered button and alpha 70 the rest. Hovering is
                    // matched by rectangle equality, not by index.
                    paint.Color = SKColors.Black.WithAlpha(hoverRect == rect ? (byte)140 : (byte)70);
                    SKRect back = rect;
                    // The rounded background is inflated by the padding, so it extends beyond the
                    // clickable rect. The hit test only uses the inner rect.
                    back.Inflate(padding, padding);
                    canvas.DrawRoundRect(back, padding, padding, paint);
                    SKImage image = bitmap.Image;
                    // A bitmap that has not loaded yet leaves just the background drawn. The
                    // button is still registered and can be clicked.
                    if (image != null)
                        canvas.DrawImage(image, rect);
                    x += size + margin + padding;
                    buttons.Add((rect, action));
                }
            }
        }

        /// <summary>
        /// Scales the visible span around its centre. Example: a 60-minute view zoomed out by 1.4
        /// becomes 84 minutes, centred on the same moment. A result shorter than 5 minutes is
        /// rejected: a 6-minute view zoomed in would give about 4.3 minutes, so nothing changes.
        /// </summary>
        private void Zoom(double factor)
        {
            TimeSpan span = TimeEnd - TimeBegin;
            TimeSpan newSpan = span * factor;
            if (newSpan < TimeSpan.FromMinutes(5))
                return;
            DateTime center = TimeBegin + span / 2d;
            // The new begin and end are both computed from the old centre, so the midpoint stays
            // fixed even though the span changes.
            SetInterval(center - newSpan / 2d, center + newSpan / 2d, 0f);
            Invalidate(0, false, false);
        }

        /// <summary>
        /// Shifts both ends by the same fraction of the span, so the view keeps its length. A
        /// negative fraction moves the view back in time.
        /// </summary>
        private void Pan(double fraction)
        {
            TimeSpan shift = (TimeEnd - TimeBegin) * fraction;
            SetInterval(TimeBegin + shift, TimeEnd + shift, 0f);
            Invalidate(0, false, false);
        }

        /// <summary>
        /// Reads the persisted zone id and, if a system zone matches, applies it. An unknown id
        /// leaves the current zone in place but still triggers a repaint.
        /// </summary>
        private async Task LoadTimeZone()
        {
            string id = await TimeZoneSetting.GetValueAsync();
            if (string.IsNullOrEmpty(id))
                return;
            TimeZoneInfo zone = FindTimeZone(id);
            if (zone != null)
                TimeZone = zone;
            Invalidate(0, false, false);
        }

        /// <summary>
        /// Returns null instead of throwing for any id the system does not recognise. Every caller
        /// checks for null before assigning TimeZone.
        /// </summary>
        private static TimeZoneInfo FindTimeZone(string id)
        {
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(id);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shows the time zone dialog and applies the choice. The result has three cases: null
        /// means the dialog was cancelled; an empty string means the zone is reset and the default
        /// setting is stored; any other string is looked up and saved only if it resolves.
        /// </summary>
        private async Task SelectTimeZone()
        {
            string current = await TimeZoneSetting.GetValueAsync();
            // An empty stored id is passed as null, so the dialog receives no preselected zone.
            string selected = await uiDialog_TimeZone.Show(string.IsNullOrEmpty(current) ? null : current, default(uiTimeZoneScope), true);
            if (selected == null)
                return;
            if (selected.Length == 0)
            {
                ResetTimeZone();
                await TimeZoneSetting.SetValueAsync(StringTable.TimeZoneSettingDefault());
            }
            else
            {
                TimeZoneInfo zone = FindTimeZone(selected);
                // An unresolvable selection returns early, before saving, so the setting never
                // holds an id that FindTimeZone rejected.
                if (zone == null)
                    return;
                TimeZone = zone;
                await TimeZoneSetting.SetValueAsync(selected);
            }
            Invalidate(0, false, false);
        }

        /// <summary>
        /// Tracks which button the pointer is over and repaints only when that changes. It always
        /// passes the event on to the base class, so hovering over a button does not block timeline
        /// dragging.
        /// </summary>
        public override void Move(uiEvent_Move evt, ref bool handled)
        {
            SKRect hover = SKRect.Empty;
            foreach ((SKRect Rect, Action Click) button in buttons)
            {
                // When rectangles overlap, the last matching button wins. Laid out left to right
                // they do not overlap, so at most one matches.
                if (button.Rect.Contains(evt.EndPosition))
                    hover = button.Rect;
            }
            if (hover != hoverRect)
            {
                hoverRect = hover;
                Invalidate(0, false, false);
            }
            base.Move(evt, ref handled);
        }

        /// <summary>
        /// Renders the control off screen at a given scale. Example: a 400×200 control at scale 2
        /// gives an 800×400 image on a white background.
        /// </summary>
        public SKImage RenderImage(float scale = 2f)
        {
            int width = (int)(Width.Size * scale);
            int height = (int)(Height.Size * scale);
            using (SKSurface surface = SKSurface.Create(new SKImageInfo(width, height)))
            {
                SKCanvas canvas = surface.Canvas;
                canvas.Clear(SKColors.White);
                Matrix.TryInvert(out SKMatrix inverse);
                // The inverse of the control's matrix moves drawing back to the control's own
                // origin, and the scale enlarges it to fill the larger surface.
                SKMatrix matrix = inverse.PostConcat(SKMatrix.CreateScale(scale, scale));
                int depth = 0;
                Paint(canvas, matrix, new SKRect(0f, 0f, width, height), ref depth);
                // The snapshot is taken before the surface is disposed at the end of the using
                // block.
                return surface.Snapshot();
            }
        }

        /// <summary>
        /// Toolbar buttons take priority. If a button contains the point, its action runs, the
        /// event is marked handled, and the method returns without calling the base class. A click
        /// that was already handled skips the buttons entirely.
        /// </summary>
        public override void Click(uiEvent_Click evt, ref bool handled)
        {
            if (!handled)
            {
                foreach ((SKRect Rect, Action Click) button in buttons)
                {
                    if (button.Rect.Contains(evt.Point))
                    {
                        button.Click();
                        handled = true;
                        return;
                    }
                }
            }
            base.Click(evt, ref handled);
        }

        /// <summary>
        /// Root nodes are added without a parent. The node's constructor builds its whole subtree
        /// immediately from the dashboard's current state.
        /// </summary>
        public DashBoardNode AddDashBoard(DashBoard dashBoard)
        {
            DashBoardNode node = new DashBoardNode(null, dashBoard);
            Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Formats one localized date-time, or a range with its duration when end is after begin.
        /// Example: begin 08:00 and end 10:30 give both times followed by a smart-formatted 2:30
        /// duration in parentheses. When end equals begin, only the begin time is returned.
        /// </summary>
        internal static string FormatInterval(TimelineContext ctx, DateTime begin, DateTime end)
        {
            string text = ctx.Loc(begin).ToString(StringTable.DateTimeFormat());
            if (end <= begin)
                return text;
            return $"{text}{StringTable.RangeSeparator()}{ctx.Loc(end).ToString(StringTable.DateTimeFormat())}{StringTable.OpenParenthesis()}{(end - begin).ToSmartString(true, 72, false)}{StringTable.CloseParenthesis()}";
        }

        /// <summary>
        /// Writes one tooltip per event under the pointer. An event is hit when the pointer time
        /// lies inside it, both ends included, or when its start is within 3 pixels horizontally.
        /// That pixel rule keeps very short events reachable at any zoom.
        /// </summary>
        internal static void ShowEventTooltips(TimelineContext ctx, List<DriverCardEventItem> events, SKPoint pt, DateTime time)
        {
            foreach (DriverCardEventItem item in events)
            {
                // Time is compared in MediumTime, so `time` must be in universal time. Callers
                // pass timeUniversal, while the pixel check below uses the localized position.
                bool hit = item.Key.TimeBegin <= (MediumTime)time && item.TimeEnd >= (MediumTime)time;
                if (!hit)
                    hit = Math.Abs((float)ctx.AxisX.TransformTime(ctx.Loc((DateTime)item.Key.TimeBegin)) - pt.X) <= 3f;
                if (hit)
                {
                    string vehicle = string.IsNullOrEmpty(item.VehicleRegistrationIdentification) ? StringTable.UnknownVehicle() : item.VehicleRegistrationIdentification;
                    // Faults are coloured red and other events orange, which matches the bar
                    // colours used in PaintEvents.
                    ctx.Timeline.ToolTipManager.Write($"{FormatInterval(ctx, (DateTime)item.Key.TimeBegin, (DateTime)item.TimeEnd)}{StringTable.TextSeparator()}{(global::ShellCore.bbWelmerioAppEventFaultExtensions.ToLocalizedText(item.Key.Type))}{StringTable.TextSeparator()}{vehicle}", item.Key.Type.IsFault() ? SKColors.Red : SKColors.Orange);
                }
            }
        }

        /// <summary>
        /// Merges the card events of every source of the driver into one DriverCardEvents
        /// collection and returns it sorted. A driver without DriverData gives an empty list.
        /// </summary>
        internal static List<DriverCardEventItem> CollectEvents(Driver driver)
        {
            DriverCardEvents events = new DriverCardEvents();
            if (driver.DriverData != null)
            {
                foreach (DriverDataSource source in driver.DriverData.Sources)
                {
                    foreach (KeyValuePair<EventFaultKey, DriverCardEvent> pair in source.DriverCardEventsInternal.Dictionary)
                        events.Add(pair.Key.TimeBegin, pair.Key.Type, pair.Value.TimeEnd, pair.Value.VehicleRegistrationIdentification);
                }
            }
            return events.ToSortedList();
        }

        public DriverNode AddDriver(Driver driver)
        {
            DriverNode node = new DriverNode(null, driver);
            Nodes.Add(node);
            return node;
        }

        public VehicleNode AddVehicle(Vehicle vehicle)
        {
            VehicleNode node = new VehicleNode(null, vehicle);
            Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// Draws one row of nation intervals, alternating alpha 128 and 64 so that neighbouring
        /// intervals stay distinguishable. It moves top down by a line only when at least one state
        /// exists, so an empty list takes no space.
        /// </summary>
        internal static void PaintNations(TimelineContext ctx, List<(DateTime, DateTime, Nation)> states, ref float top)
        {
            if (states.Count == 0)
                return;
            bool odd = false;
            foreach ((DateTime, DateTime, Nation) state in states)
            {
                SKColor color = SKColors.Pink.WithAlpha(odd ? (byte)128 : (byte)64);
                ctx.FillRectangle(color, ctx.Loc(state.Item1), top, ctx.Loc(state.Item2), top + ctx.LineHeight);
                // The alpha-2 code is padded with spaces on both sides. The string is drawn within
                // the interval's begin and end times.
                ctx.DrawString(SKColors.White, ctx.Loc(state.Item1), top, ctx.Loc(state.Item2), StringTable.Space() + state.Item3.ToAlpha2Code() + StringTable.Space(), null, true);
                odd = !odd;
            }
            top += ctx.LineHeight;
        }

        /// <summary>
        /// Builds time-sorted markers from all given sources. Nation records become Begin, End or
        /// Position according to their source, and each load/unload operation becomes a LoadUnload
        /// marker with default nation and source.
        /// </summary>
        internal static List<Marker> CollectMarkers(IEnumerable<DriverDataSource> sources)
        {
            List<Marker> markers = new List<Marker>();
            foreach (DriverDataSource source in sources)
            {
                foreach (KeyValuePair<MediumTime, NationAndRegion> pair in source.NationsAndRegionsInternal.Dictionary)
                {
                    NationAndRegionSource origin = pair.Value.Source;
                    // Sources that are neither a begin nor an end kind become Position markers,
                    // for example BorderCrossing.
                    MarkerKind kind = IsBeginSource(origin) ? MarkerKind.Begin : IsEndSource(origin) ? MarkerKind.End : MarkerKind.Position;
                    markers.Add(new Marker((DateTime)pair.Key, kind, origin, pair.Value.Nation, default));
                }
                foreach (KeyValuePair<MediumTime, LoadUnloadOperation> pair in source.LoadUnloadOperationsInternal.Dictionary)
                    markers.Add(new Marker((DateTime)pair.Key, MarkerKind.LoadUnload, default, default, pair.Value));
            }
            // List.Sort is not stable, so markers with equal times may come out in any order.
            markers.Sort((first, second) => first.Time.CompareTo(second.Time));
            return markers;
        }

        /// <summary>
        /// Draws all markers in one row: triangles for begin and end, crosses for positions,
        /// circles for load/unload. Sizes follow the line height. Example: LineHeight 18 gives size
        /// 6, crossSize 4.2 and circleSize 7.2.
        /// </summary>
        internal static void PaintMarkers(TimelineContext ctx, List<Marker> markers, ref float top)
        {
            if (markers.Count == 0)
                return;
            float middle = top + ctx.LineHeight / 2f;
            float size = ctx.LineHeight / 3f;
            float crossSize = size * 0.7f;
            float circleSize = size * 1.2f;
            List<(Marker Marker, float X)> visible = new List<(Marker Marker, float X)>();
            foreach (Marker marker in markers)
            {
                DateTime time = ctx.Loc(marker.Time);
                // Only markers inside the visible axis range, both ends included, are kept. Label
                // room is measured against the next visible marker, not the next marker in the
                // list.
                if (!(time < ctx.AxisX.InputStartTime) && !(time > ctx.AxisX.InputEndTime))
                    visible.Add((marker, (float)ctx.AxisX.TransformTime(time)));
            }
            using (SKPaint paint = new SKPaint { IsAntialias = true })
            {
                for (int index = 0; index < visible.Count; index++)
                {
                    Marker marker = visible[index].Marker;
                    float x = visible[index].X;
                    float labelX = -1f;
                    switch (marker.Kind)
                    {
                        case MarkerKind.Begin:
                        case MarkerKind.End:
                            {
                                // Manual begin and end markers are drawn as outlines. All other
                                // begin and end sources are filled.
                                bool hollow = marker.Source == NationAndRegionSource.ManualBegin || marker.Source == NationAndRegionSource.ManualEnd;
                                // The triangle's point faces right for a begin and left for an
                                // end, so it points into the interval it bounds.
                                float direction = marker.Kind == MarkerKind.Begin ? 1f : -1f;
                                paint.Color = GetSourceColor(marker.Source);
                                paint.IsStroke = hollow;
                                paint.StrokeWidth = 1.5f;
                                using (SKPath path = new SKPath())
                                {
                                    path.MoveTo(x, middle - size);
                                    path.LineTo(x, middle + size);
                                    path.LineTo(x + direction * size, middle);
                                    path.Close();
                                    ctx.SkiaCanvas.DrawPath(path, paint);
                                    // Only Begin and Position markers get a nation label. End and
                                    // load/unload markers leave labelX at -1, which skips
                                    // labelling below.
                                    if (marker.Kind == MarkerKind.Begin)
                                        labelX = x + size + 2f;
                                }
                                break;
                            }
                        case MarkerKind.Position:
                            paint.Color = GetSourceColor(marker.Source);
                            paint.IsStroke = true;
                            paint.StrokeWidth = 2f;
                            ctx.SkiaCanvas.DrawLine(x - crossSize, middle - crossSize, x + crossSize, middle + crossSize, paint);
                            ctx.SkiaCanvas.DrawLine(x - crossSize, middle + crossSize, x + crossSize, middle - crossSize, paint);
                            labelX = x + crossSize + 2f;
                            break;
                        default:
                            paint.Color = VehicleNode.GetOperationColor(marker.Operation);
                            paint.StrokeWidth = 1.5f;
                            // Load markers are filled circles and unload markers are outlined
                            // circles. Unknown operations keep the fill state left by the previous
                            // marker, because IsStroke is set only for Unload here.
                            paint.IsStroke = marker.Operation == LoadUnloadOperation.Unload;
                            ctx.SkiaCanvas.DrawCircle(x, middle, circleSize / 2f, paint);
                            // Load-and-unload markers get an extra white ring 1.5 px outside the
                            // circle on top of the filled disc.
                            if (marker.Operation == LoadUnloadOperation.LoadAndUnload)
                            {
                                paint.IsStroke = true;
                                paint.Color = SKColors.White;
                                ctx.SkiaCanvas.DrawCircle(x, middle, circleSize / 2f + 1.5f, paint);
                            }
                            break;
                    }
                    if (labelX >= 0f)
                    {
                        string code = marker.Nation.ToAlpha2Code();
                        // The label is drawn only if it ends at least 2 px before the next
                        // marker's left edge, or before the client's right edge for the last
                        // marker. Crowded labels are dropped rather than overlapping.
                        float limit = index < visible.Count - 1 ? GetLeftEdge(visible[index + 1].Marker, visible[index + 1].X) : ctx.ClientRect.Right;
                        if (labelX + ctx.MeasureString(code) + 2f <= limit)
                            ctx.DrawString(labelX, top, GetSourceColor(marker.Source), code);
                    }
                }
                // The top advances inside the paint block, after all markers are drawn. The early
                // return on an empty list skips it, so no row is reserved.
                top += ctx.LineHeight;
            }

            // Returns the leftmost x each marker shape occupies. A begin triangle extends
            // rightward from x, so its edge is x itself. An end triangle reaches back by size.
            float GetLeftEdge(Marker marker, float x)
            {
                switch (marker.Kind)
                {
                    case MarkerKind.Begin:
                        return x;
                    case MarkerKind.End:
                        return x - size;
                    case MarkerKind.Position:
                        return x - crossSize;
                    default:
                        return x - circleSize / 2f;
                }
            }
        }

        /// <summary>
        /// Writes tooltips only when the pointer is inside the row's vertical band. Horizontally it
        /// accepts every marker within half a line height, so close markers can each add a line.
        /// </summary>
        internal static void ShowMarkerTooltips(TimelineContext ctx, List<Marker> markers, float top, float bottom, SKPoint pt)
        {
            if (pt.Y < top || pt.Y > bottom)
                return;
            float radius = ctx.LineHeight / 2f;
            foreach (Marker marker in markers)
            {
                DateTime time = ctx.Loc(marker.Time);
                if (Math.Abs((float)ctx.AxisX.TransformTime(time) - pt.X) > radius)
                    continue;
                if (marker.Kind == MarkerKind.LoadUnload)
                {
                    ctx.Timeline.ToolTipManager.Write($"{time.ToString(StringTable.TooltipTimeFormat())}{StringTable.TooltipSeparator()}{VehicleNode.GetOperationText(marker.Operation)}", VehicleNode.GetOperationColor(marker.Operation));
                }
                else
                {
                    // Non-load markers report their kind, nation code and localized source. The
                    // text colour follows the same source colours as the painted shapes.
                    bbLoc kind = marker.Kind == MarkerKind.Begin ? TimelineTexts.PlaceBegin : marker.Kind == MarkerKind.End ? TimelineTexts.PlaceEnd : TimelineTexts.PlacePosition;
                    ctx.Timeline.ToolTipManager.Write($"{time.ToString(StringTable.TooltipTimeFormat())}{StringTable.TooltipSeparator()}{kind.GetText(null, null)}{StringTable.TooltipSeparator()}{marker.Nation.ToAlpha2Code()}{StringTable.SourceOpen()}{GetSourceText(marker.Source)}{StringTable.CloseParenthesis()}", GetSourceColor(marker.Source));
                }
            }
        }

        private static bool IsBeginSource(NationAndRegionSource source)
        {
            switch (source)
            {
                case NationAndRegionSource.CardBegin:
                case NationAndRegionSource.VehicleUnitBegin:
                case NationAndRegionSource.ManualBegin:
                case NationAndRegionSource.GnssBegin:
                    return true;
                default:
                    return false;
            }
        }

        private static bool IsEndSource(NationAndRegionSource source)
        {
            switch (source)
            {
                case NationAndRegionSource.CardEnd:
                case NationAndRegionSource.VehicleUnitEnd:
                case NationAndRegionSource.ManualEnd:
                case NationAndRegionSource.GnssEnd:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Colours shared by marker shapes, labels and tooltips. Border crossings share the GNSS
        /// colour, and any other source falls back to gray.
        /// </summary>
        private static SKColor GetSourceColor(NationAndRegionSource source)
        {
            switch (source)
            {
                case NationAndRegionSource.VehicleUnitBegin:
                case NationAndRegionSource.VehicleUnitEnd:
                    return SKColors.White;
                case NationAndRegionSource.ManualBegin:
                case NationAndRegionSource.ManualEnd:
                    return SKColors.Orange;
                case NationAndRegionSource.CardBegin:
                case NationAndRegionSource.CardEnd:
                    return SKColors.SkyBlue;
                case NationAndRegionSource.GnssBegin:
                case NationAndRegionSource.GnssEnd:
                case NationAndRegionSource.BorderCrossing:
                    return SKColors.LimeGreen;
                default:
                    return SKColors.Gray;
            }
        }

        /// <summary>
        /// GNSS and border-crossing sources are not listed here, so their tooltips show the generic
        /// "other" source text.
        /// </summary>
        private static string GetSourceText(NationAndRegionSource source)
        {
            switch (source)
            {
                case NationAndRegionSource.VehicleUnitBegin:
                case NationAndRegionSource.VehicleUnitEnd:
                    return TimelineTexts.SourceVehicleUnit.GetText(null, null);
                case NationAndRegionSource.ManualBegin:
                case NationAndRegionSource.ManualEnd:
                    return TimelineTexts.SourceManual.GetText(null, null);
                case NationAndRegionSource.CardBegin:
                case NationAndRegionSource.CardEnd:
                    return TimelineTexts.SourceCard.GetText(null, null);
                default:
                    return TimelineTexts.SourceOther.GetText(null, null);
            }
        }

        /// <summary>
        /// Writes a tooltip for every nation interval containing the local time, inside the given
        /// vertical band. Example: 08:00–17:45 shows "9" hours and "45" minutes through the hour
        /// and minute formats.
        /// </summary>
        internal static void ShowNationTooltips(TimelineContext ctx, List<(DateTime, DateTime, Nation)> states, float top, float bottom, SKPoint pt, DateTime time)
        {
            if (pt.Y < top || pt.Y > bottom)
                return;
            foreach ((DateTime, DateTime, Nation) state in states)
            {
                // Interval ends are localized before the comparison. This is why callers pass
                // timeLocal here rather than universal time.
                if (ctx.Loc(state.Item1) <= time && ctx.Loc(state.Item2) >= time)
                {
                    TimeSpan duration = state.Item2 - state.Item1;
                    // The hours come from TotalHours cast to int, so intervals longer than a day
                    // show, for example, 30 hours and not a day count.
                    ctx.Timeline.ToolTipManager.Write($"{ctx.Loc(state.Item1).ToString(StringTable.TooltipTimeFormat())}{StringTable.TimeRangeSeparator()}{ctx.Loc(state.Item2).ToString(StringTable.TooltipTimeFormat())}{StringTable.TooltipSeparator()}{state.Item3.ToAlpha2Code()}{StringTable.SourceOpen()}{(int)duration.TotalHours}{StringTable.HoursSuffix()}{duration.Minutes.ToString(StringTable.MinutesFormat())}{StringTable.CloseParenthesis()}", SKColors.Pink);
                }
            }
        }

        internal class TimelineContext : uiTimeline.TimelinePaintContext
        {
            /// <summary>
            /// Fills an interval between local times and skips it entirely when it lies outside the
            /// visible axis range. Text starts at the visible start if the interval begins off
            /// screen, so the label stays readable while scrolling.
            /// </summary>
            public void FillInterval(DateTime begin, float top, DateTime end, float bottom, SKColor fill, SKColor? border = null, SKColor? textColor = null, string text = null)
            {
                begin = Loc(begin);
                end = Loc(end);
                if (end < AxisX.InputStartTime)
                    return;
                if (begin > AxisX.InputEndTime)
                    return;
                FillRectangle(fill, begin, top, end, bottom);
                if (border.HasValue)
                    DrawRectangle(border.Value, begin, top, end, bottom);
                if (text != null)
                {
                    SKColor color = textColor ?? SKColors.White;
                    if (begin < AxisX.InputStartTime)
                        begin = AxisX.InputStartTime;
                    DrawString(color, begin, top, end, text, null, false);
                }
            }

            /// <summary>
            /// Draws a bar at least minWidth pixels wide, so an instantaneous item still shows as a
            /// 3 px sliver. Example: begin and end at the same time map to one x, and the bar
            /// becomes 3 px wide.
            /// </summary>
            public void FillBar(SKColor color, DateTime begin, float top, DateTime end, float bottom, float minWidth = 3f)
            {
                float left = (float)AxisX.TransformTime(begin);
                float right = (float)AxisX.TransformTime(end);
                if (right - left < minWidth)
                    right = left + minWidth;
                FillRectangle(color, left, top, right - left, bottom - top);
            }

            /// <summary>
            /// Splits the given height into six rows and draws every event bar in the first row,
            /// one gap below the top. With a 36 px head, row is 6 and gap 2, so bars span 2–6.
            /// </summary>
            public void PaintEvents(IEnumerable<DriverCardEventItem> events, float top, float bottom)
            {
                float row = (bottom - top) / 6f;
                float gap = row / 3f;
                float y = top + gap;
                foreach (DriverCardEventItem item in events)
                {
                    SKColor color = item.Key.Type.IsFault() ? SKColors.Red : SKColors.Orange;
                    FillBar(color, Loc((DateTime)item.Key.TimeBegin), y, Loc((DateTime)item.TimeEnd), y + row - gap, 3f);
                }
            }

            /// <summary>
            /// Places each message in a row counted from the bottom: other types in the bottom row,
            /// warnings in the second and errors in the third. Example: bottom 36 and row 6 put
            /// errors at 18–22. With errorsOnly set, everything except errors is skipped.
            /// </summary>
            public void PaintMessages(IEnumerable<Message> messages, float top, float bottom, bool errorsOnly = false)
            {
                float row = (bottom - top) / 6f;
                float gap = row / 3f;
                foreach (Message message in messages)
                {
                    if (errorsOnly && message.Type != MessageType.Error)
                        continue;
                    SKColor color;
                    float y;
                    switch (message.Type)
                    {
                        case MessageType.Error:
                            color = SKColors.Yellow;
                            y = bottom - 3f * row;
                            break;
                        case MessageType.Warning:
                            color = lornerex.NorvaBex.App.GUI2.Localization_Extensions.Color(message);
                            y = bottom - 2f * row;
                            break;
                        default:
                            color = SKColors.SkyBlue;
                            y = bottom - row;
                            break;
                    }
                    float barBottom = y + row - gap;
                    FillRectangle(color, Loc(message.TimeBegin), y, Loc(message.TimeEnd), barBottom);
                    // Accepted messages get an orange strip across the top third of their bar, so
                    // they stay visible but are marked.
                    if (message.REF_Context.State == MessageState.Accepted)
                        FillRectangle(SKColors.Orange, Loc(message.TimeBegin), y, Loc(message.TimeEnd), y + (row - gap) / 3f);
                }
            }

            public void PaintIntervals(IEnumerable<SmallTimeInterval> intervals, float top, float bottom, SKColor color)
            {
                foreach (SmallTimeInterval interval in intervals)
                {
                    DateTime begin = Loc((DateTime)interval.TimeBegin);
                    DateTime end = Loc((DateTime)interval.TimeEnd);
                    FillRectangle(color, begin, top, end, bottom);
                }
            }

            /// <summary>
            /// Draws driver activities as consecutive segments. Each segment runs until the next
            /// item's time, or until `end` for the last item. The items must be sorted, because the
            /// loop returns at the first segment that starts after the visible range.
            /// </summary>
            public void PaintActivities(List<DriverActivityItem> items, DateTime end, float top, float lines = 2f)
            {
                if (Loc(end) < AxisX.InputStartTime)
                    return;
                float bottom = top + LineHeight * lines;
                float minWidth = GetMinLabelWidth();
                for (int index = 0; index < items.Count; index++)
                {
                    DriverActivityItem item = items[index];
                    DateTime begin = Loc((DateTime)item.Time);
                    DateTime finish = Loc(end);
                    // Not-inserted items draw nothing. Their time still ends the previous segment,
                    // because that segment uses items[index + 1].Time.
                    if (item.Activity.CardState == DriverActivityCardState.NotInserted)
                        continue;
                    if (index < items.Count - 1)
                        finish = Loc((DateTime)items[index + 1].Time);
                    if (begin > AxisX.InputEndTime)
                        return;
                    DriverActivityType type = item.Activity.Type;
                    // Segments narrower than the minimum label width, and open-session segments,
                    // are filled without duration text.
                    if (!item.Activity.IsSessionOpen && AxisX.TransformSize(begin, finish) >= minWidth)
                    {
                        TimeSpan duration = finish - begin;
                        FillRectangle(lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(type), begin, top, finish, bottom, duration.ToSmartString(true, 72, true), GetTextColor(type), GetShortDuration(duration), minWidth);
                    }
                    else
                    {
                        FillRectangle(lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(type), begin, top, finish, bottom);
                    }
                    // Crew work is marked with a black line a quarter of a line below the top.
                    if (item.Activity.WorkMode == DriverActivityWorkMode.Crew)
                        DrawLine(SKColors.Black, begin, top + LineHeight / 4f, finish, top + LineHeight / 4f);
                    if (item.Activity.IsSessionOpen)
                        DrawString(SKColors.Black, begin, top, StringTable.Dash());
                }
            }

            /// <summary>
            /// The minimum label width is the width of a zero duration string plus one font size of
            /// padding. Segments narrower than that get no text.
            /// </summary>
            private float GetMinLabelWidth()
            {
                return MeasureString(TimeSpan.Zero.ToSmartString(true, 72, true)) + Font.Size;
            }

            /// <summary>
            /// Returns null for an empty short string, so FillRectangle receives no fallback text
            /// for that segment.
            /// </summary>
            private static string GetShortDuration(TimeSpan duration)
            {
                string text = duration.ToSmartString(false, 72, true);
                if (text.Length <= 0)
                    return null;
                return text;
            }

            /// <summary>
            /// Driving segments get white text, and every other activity type gets black.
            /// </summary>
            private static SKColor GetTextColor(DriverActivityType type)
            {
                if (type != DriverActivityType.Driving)
                    return SKColors.Black;
                return SKColors.White;
            }

            private static SKColor GetTextColor(VehicleActivityType type)
            {
                if (type != VehicleActivityType.Driving)
                    return SKColors.Black;
                return SKColors.White;
            }

            /// <summary>
            /// This is the same segment rule as the driver overload, applied to vehicle activities.
            /// It has no card-state skipping or open-session handling, so every item draws a
            /// segment.
            /// </summary>
            public void PaintActivities(List<VehicleActivityItem> items, DateTime end, float top, float lines = 2f)
            {
                if (Loc(end) < AxisX.InputStartTime)
                    return;
                float bottom = top + LineHeight * lines;
                float minWidth = GetMinLabelWidth();
                for (int index = 0; index < items.Count; index++)
                {
                    VehicleActivityItem item = items[index];
                    DateTime begin = Loc((DateTime)item.Time);
                    DateTime finish = Loc(end);
                    if (index < items.Count - 1)
                        finish = Loc((DateTime)items[index + 1].Time);
                    if (begin > AxisX.InputEndTime)
                        return;
                    VehicleActivityType type = item.Activity.Type;
                    if (AxisX.TransformSize(begin, finish) >= minWidth)
                    {
                        TimeSpan duration = finish - begin;
                        FillRectangle(lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(type), begin, top, finish, bottom, duration.ToSmartString(true, 72, true), GetTextColor(type), GetShortDuration(duration), minWidth);
                    }
                    else
                    {
                        FillRectangle(lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(type), begin, top, finish, bottom);
                    }
                    if (item.Activity.WorkMode == VehicleActivityWorkMode.Crew)
                        DrawLine(SKColors.Black, begin, top + LineHeight / 4f, finish, top + LineHeight / 4f);
                }
            }
        }

        /// <summary>
        /// The common base for every node here. It only swaps in this timeline's open and closed
        /// images for the expand button.
        /// </summary>
        internal class TreeNode : uiTimelineTree<TimelineContext>.Node
        {
            public TreeNode(TreeNode parent) : base(parent)
            {
                ButOpen.ImageChecked = TimelineImages.NodeOpened.GetResource();
                ButOpen.ImageUnchecked = TimelineImages.NodeClosed.GetResource();
            }
        }

        internal class DashBoardNode : TreeNode
        {
            private readonly DashBoard dashBoard;

            public override string ID => StringTable.DashBoardIdPrefix() + DashBoard.Company.Identity;

            public DashBoard DashBoard => dashBoard;

            /// <summary>
            /// The caption shows company identity and name, plus suffixes for files being prepared,
            /// files still to load and drivers still to evaluate. Zero counts add nothing. The
            /// children are built in a fixed order: messages, drivers, vehicles, reports.
            /// </summary>
            public DashBoardNode(TreeNode parent, DashBoard dashBoard) : base(parent)
            {
                Caption = dashBoard.Company.Identity + StringTable.RangeSeparator() + dashBoard.Company.Name;
                if (dashBoard.Status.PreparingFiles)
                    Caption += StringTable.PreparingFilesSuffix();
                if (dashBoard.Status.FilesToLoad > 0)
                    Caption += $"{StringTable.FilesToLoadPrefix()}{dashBoard.Status.FilesToLoad}{StringTable.FilesToLoadSuffix()}";
                if (dashBoard.Status.DriversToEvaluate > 0)
                    Caption += $"{StringTable.DriversToEvaluatePrefix()}{dashBoard.Status.DriversToEvaluate}{StringTable.DriversToEvaluateSuffix()}";
                this.dashBoard = dashBoard;
                Children.Add(new MessagesNode(this, dashBoard));
                Children.Add(new DashBoardDriversNode(this, dashBoard));
                Children.Add(new DashBoardVehiclesNode(this, dashBoard));
                Children.Add(new ReportsNode(this, dashBoard));
            }
        }

        internal class MessagesNode : TreeNode
        {
            private readonly DashBoard dashBoard;

            public override string ID => StringTable.MessagesIdPrefix() + DashBoard.Company.Identity;

            public DashBoard DashBoard => dashBoard;

            /// <summary>
            /// The caption adds the pending file count only when it is above zero. One leaf is
            /// added per log message, in the dashboard's order.
            /// </summary>
            public MessagesNode(TreeNode parent, DashBoard dashBoard) : base(parent)
            {
                Caption = StringTable.MessagesCaption();
                if (dashBoard.Status.FilesToLoad > 0)
                    Caption += $"{StringTable.MessagesFilesPrefix()}{dashBoard.Status.FilesToLoad}{StringTable.MessagesFilesSuffix()}";
                this.dashBoard = dashBoard;
                foreach (LogMessage message in dashBoard.Messages)
                    Children.Add(new MessageNode(this, message));
            }
        }

        internal class MessageNode : TreeNode
        {
            private readonly LogMessage logMessage;

            /// <summary>
            /// The ID comes from the hash code of the message time, so two messages with the same
            /// time get the same ID.
            /// </summary>
            public override string ID => $"{StringTable.ItemIdPrefix()}{LogMessage.Time.GetHashCode()}";

            public LogMessage LogMessage => logMessage;

            public MessageNode(TreeNode parent, LogMessage message) : base(parent)
            {
                Caption = $"{message.Time}{StringTable.CaptionSeparator()}{message.Type}{StringTable.TextSeparator()}{message.Text}";
                logMessage = message;
                ButOpen.IsVisible = false;
                HeadCaptionBackColor = SKColors.Transparent;
                HeadCaptionForeColor = SKColors.White;
            }
        }

        internal class ReportsNode : TreeNode
        {
            private readonly DashBoard dashBoard;

            public override string ID => StringTable.ReportsIdPrefix() + DashBoard.Company.Identity;

            public DashBoard DashBoard => dashBoard;

            public ReportsNode(TreeNode parent, DashBoard dashBoard) : base(parent)
            {
                Caption = StringTable.ReportsCaption();
                if (dashBoard.Status.ReportsToBuild > 0)
                    Caption += $"{StringTable.ReportsToBuildPrefix()}{dashBoard.Status.ReportsToBuild}";
                if (dashBoard.RecentReports.Count > 0)
                    Caption += $"{StringTable.RecentReportsPrefix()}{dashBoard.RecentReports.Count}";
                this.dashBoard = dashBoard;
                foreach (ReportResult report in dashBoard.RecentReports)
                    Children.Add(new ReportNode(this, report));
            }
        }

        internal class ReportNode : TreeNode
        {
            private readonly ReportResult report;

            public override string ID => StringTable.ItemIdPrefix() + Report.FullFileName;

            public ReportResult Report => report;

            /// <summary>
            /// A missing request id and a missing report info each fall back to their own
            /// placeholder text. A report info without an ID uses a third one.
            /// </summary>
            public ReportNode(TreeNode parent, ReportResult report) : base(parent)
            {
                string requestId = report.RequestID ?? StringTable.NoRequestId();
                string reportId = StringTable.NoReportInfo();
                if (report.ReportInfo != null)
                    reportId = report.ReportInfo.ID ?? StringTable.NoReportId();
                Caption = $"{report.Time}{StringTable.CaptionSeparator()}{reportId}{StringTable.RangeSeparator()}{report.Caption}{StringTable.RangeSeparator()}{requestId}";
                // Finished, Pending and Failed each set a header colour. Any other state keeps the
                // default background.
                if (report.State == ReportResultState.Finished)
                    HeadCaptionBackColor = SKColors.DarkGreen;
                if (report.State == ReportResultState.Pending)
                    HeadCaptionBackColor = SKColors.DarkGray;
                if (report.State == ReportResultState.Failed)
                    HeadCaptionBackColor = SKColors.DarkRed;
                this.report = report;
                ButOpen.IsVisible = false;
            }
        }

        internal class DashBoardVehiclesNode : TreeNode
        {
            private readonly DashBoard dashBoard;

            public override string ID => StringTable.VehiclesIdPrefix() + DashBoard.Company.Identity;

            public DashBoard DashBoard => dashBoard;

            public DashBoardVehiclesNode(TreeNode parent, DashBoard dashBoard) : base(parent)
            {
                Caption = StringTable.VehiclesCaption();
                this.dashBoard = dashBoard;
                foreach (DashBoardVehicle vehicle in dashBoard.Vehicles)
                    Children.Add(new DashBoardVehicleNode(this, vehicle));
            }
        }

        internal class DashBoardVehicleNode : TreeNode
        {
            private readonly DashBoardVehicle vehicle;

            public override string ID => StringTable.EntityIdPrefix() + Vehicle.Identity;

            public DashBoardVehicle Vehicle => vehicle;

            public DashBoardVehicleNode(TreeNode parent, DashBoardVehicle vehicle) : base(parent)
            {
                // Evaluated vehicles show their last download and next calibration. For any other
                // state, the caption is replaced with the identity and a not-evaluated suffix.
                Caption = $"{vehicle.Identification}{StringTable.LastDownloadLabel()}{vehicle.EvaluationOverview.LastVehicleDownload}{StringTable.NextCalibrationLabel()}{vehicle.EvaluationOverview.NextCalibrationDate}";
                if (vehicle.State != VehicleEvaluationState.Evaluated)
                    Caption = vehicle.Identity.ToString() + StringTable.NotEvaluatedSuffix();
                if (vehicle.State == VehicleEvaluationState.Evaluated)
                    HeadCaptionBackColor = SKColors.DarkGreen;
                if (vehicle.State == VehicleEvaluationState.Evaluating)
                    HeadCaptionBackColor = SKColors.DarkOliveGreen;
                if (vehicle.State == VehicleEvaluationState.NotEvaluated)
                    HeadCaptionBackColor = SKColors.DarkGray;
                this.vehicle = vehicle;
                ButOpen.IsVisible = false;
            }
        }

        internal class DashBoardDriversNode : TreeNode
        {
            private readonly DashBoard dashBoard;

            public override string ID => StringTable.DriversIdPrefix() + DashBoard.Company.Identity;

            public DashBoard DashBoard => dashBoard;

            public DashBoardDriversNode(TreeNode parent, DashBoard dashBoard) : base(parent)
            {
                Caption = StringTable.DriversCaption();
                this.dashBoard = dashBoard;
                foreach (DashBoardDriver driver in dashBoard.Drivers)
                    Children.Add(new DashBoardDriverNode(this, driver));
            }
        }

        internal class DashBoardDriverNode : TreeNode
        {
            private readonly DashBoardDriver driver;

            public override string ID => StringTable.EntityIdPrefix() + Driver.Identity;

            public DashBoardDriver Driver => driver;

            public DashBoardDriverNode(TreeNode parent, DashBoardDriver driver) : base(parent)
            {
                // When EvaluationOverview is null, the error and unknown counts show a dash. The
                // download and expiry parts of the caption become empty through the
                // null-conditional reads.
                string errors = driver.EvaluationOverview?.ErrorsActive.ToString() ?? StringTable.Dash();
                string unknown = driver.EvaluationOverview?.UnknownActive.ToString() ?? StringTable.Dash();
                Caption = $"{driver.FullName}{StringTable.ErrorsLabel()}{errors}{StringTable.UnknownLabel()}{unknown}{StringTable.LastCardDownloadLabel()}{driver.EvaluationOverview?.LastCardDownload}{StringTable.CardExpiryLabel()}{driver.EvaluationOverview?.CardExpiry}";
                if (driver.State != DriverEvaluationState.Evaluated)
                    Caption = driver.FullName + StringTable.NotEvaluatedSuffix();
                if (driver.State == DriverEvaluationState.Evaluated)
                    HeadCaptionBackColor = SKColors.DarkGreen;
                if (driver.State == DriverEvaluationState.Evaluating)
                    HeadCaptionBackColor = SKColors.DarkOliveGreen;
                if (driver.State == DriverEvaluationState.NotEvaluated)
                    HeadCaptionBackColor = SKColors.DarkGray;
                this.driver = driver;
                ButOpen.IsVisible = false;
            }
        }

        internal class DriverDataSourceNode : TreeNode
        {
            private readonly DriverDataSource dataSource;
            private readonly List<DriverCardInsertion> insertions;
            private readonly List<DriverActivityItem> activities;
            private readonly List<(MediumTime, MediumTime)> ferryTrainIntervals;
            private readonly List<(MediumTime, MediumTime)> outOfScopeIntervals;

            public override string ID => StringTable.DataSourceIdPrefix() + DataSource.Identity;

            public DriverDataSource DataSource => dataSource;

            public List<DriverCardInsertion> Insertions => insertions;

            public List<DriverActivityItem> Activities => activities;

            public List<(MediumTime, MediumTime)> FerryTrainIntervals => ferryTrainIntervals;

            public List<(MediumTime, MediumTime)> OutOfScopeIntervals => outOfScopeIntervals;

            /// <summary>
            /// Activities, card insertions and the ferry/train and out-of-scope intervals are
            /// computed once here. Painting and touch handling reuse the same lists. Both interval
            /// queries are bounded by the source's TimeEnd.
            /// </summary>
            public DriverDataSourceNode(TreeNode parent, DriverDataSource dataSource) : base(parent)
            {
                Caption = dataSource.Identity;
                this.dataSource = dataSource;
                activities = dataSource.ActivitiesInternal.GetSortedActivities();
                insertions = dataSource.GetCardInsertions();
                ferryTrainIntervals = dataSource.SpecificConditionsInternal.GetFerryTrainIntervals((MediumTime)dataSource.TimeEnd);
                outOfScopeIntervals = dataSource.SpecificConditionsInternal.GetOutOfScopeIntervals((MediumTime)dataSource.TimeEnd);
            }

            /// <summary>
            /// Draws head bands before the base head so the caption paints on top. Card events fill
            /// the full line (red for faults, orange otherwise). Documented periods fill the middle
            /// half. Ferry/train and out-of-scope intervals fill the third quarter. Work periods
            /// are green dots at mid height.
            /// </summary>
            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                // Example: LineHeight 20 gives quarter 5. Documented periods then span 5–15 and
                // ferry/out-of-scope bands span 10–15 below top.
                float quarter = ctx.LineHeight / 4f;
                using (SKPaint paint = new SKPaint { IsAntialias = false })
                {
                    foreach (KeyValuePair<EventFaultKey, DriverCardEvent> pair in DataSource.DriverCardEventsInternal.Dictionary)
                    {
                        paint.Color = SKColors.Orange;
                        if (pair.Key.Type.IsFault())
                            paint.Color = SKColors.Red;
                        ctx.FillRectangle(paint, (DateTime)pair.Key.TimeBegin, top, (DateTime)pair.Value.TimeEnd, top + ctx.LineHeight);
                    }
                    ctx.PaintIntervals(DataSource.DocumentedPeriodsInternal.Items, top + quarter, top + 3f * quarter, SKColors.Green);
                    paint.Color = SKColors.SkyBlue;
                    foreach ((MediumTime, MediumTime) interval in FerryTrainIntervals)
                        ctx.FillRectangle(paint, (DateTime)interval.Item1, top + quarter * 2f, (DateTime)interval.Item2, top + quarter * 3f);
                    paint.Color = SKColors.IndianRed;
                    foreach ((MediumTime, MediumTime) interval in OutOfScopeIntervals)
                        ctx.FillRectangle(paint, (DateTime)interval.Item1, top + quarter * 2f, (DateTime)interval.Item2, top + quarter * 3f);
                    paint.Color = SKColors.LimeGreen;
                    float middle = ctx.LineHeight / 2f;
                    float radius = ctx.LineHeight / 8f;
                    foreach (KeyValuePair<MediumTime, DriverWorkPeriodType> pair in DataSource.WorkPeriodsInternal.Dictionary)
                        ctx.FillCircle(SKColors.LimeGreen, (DateTime)pair.Key, top + middle, radius, paint);
                    base.PaintHead(ctx, left, captionRect, ref top);
                }
            }

            /// <summary>
            /// The body has an activity row, an insertions row only when insertions exist, then
            /// odometer dots at the next top. The odometer dots do not advance top.
            /// </summary>
            protected override void PaintBody(TimelineContext ctx, float left, ref float top)
            {
                base.PaintBody(ctx, left, ref top);
                // The source's TimeEnd closes the last activity segment.
                ctx.PaintActivities(Activities, DataSource.TimeEnd, top, 1f);
                top += ctx.LineHeight;
                if (Insertions.Count > 0)
                {
                    foreach (DriverCardInsertion insertion in Insertions)
                    {
                        ctx.FillRectangle(SKColors.White.WithAlpha(64), ctx.Loc(insertion.TimeBegin), top, ctx.Loc(insertion.TimeEnd), top + ctx.LineHeight);
                        ctx.DrawRectangle(SKColors.White, ctx.Loc(insertion.TimeBegin), top, ctx.Loc(insertion.TimeEnd), top + ctx.LineHeight);
                        ctx.DrawString(SKColors.White, ctx.Loc(insertion.TimeBegin), top, ctx.Loc(insertion.TimeEnd), insertion.VehicleRegistrationNumber, null, false);
                    }
                    top += ctx.LineHeight;
                }
                using (SKPaint paint = new SKPaint { IsAntialias = false, Color = SKColors.Green })
                {
                    float radius = ctx.LineHeight / 8f;
                    foreach (DriverDataVehicle vehicle in DataSource.Vehicles)
                    {
                        foreach (KeyValuePair<MediumTime, uint> pair in vehicle.OdometerValuesInternal.Dictionary)
                            ctx.FillCircle(SKColors.DarkOliveGreen, (DateTime)pair.Key, top, radius, paint);
                    }
                }
            }

            /// <summary>
            /// The touch time is universal, because the documented and condition intervals are
            /// stored in universal time. The documented-period text localizes its own ends before
            /// printing them.
            /// </summary>
            protected override void HeadTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.HeadTouch(ctx, pt, timeLocal, timeUniversal);
                ShowEventTooltips(ctx, DataSource.DriverCardEventsInternal.ToSortedList(), pt, timeUniversal);
                SmallTime time = (SmallTime)timeUniversal;
                foreach (SmallTimeInterval interval in DataSource.DocumentedPeriodsInternal.Items)
                {
                    if (interval.TimeBegin <= time && interval.TimeEnd >= time)
                        ctx.Timeline.ToolTipManager.Write($"{ctx.Loc(interval.TimeBegin.ToDateTime()).ToString(StringTable.DateTimeFormat())}{StringTable.RangeSeparator()}{ctx.Loc(interval.TimeEnd.ToDateTime()).ToString(StringTable.DateTimeFormat())}{StringTable.TextSeparator()}{TimelineTexts.DocumentedPeriod.GetText(null, null)}", SKColors.LightGreen);
                }
                foreach ((MediumTime, MediumTime) interval in FerryTrainIntervals)
                {
                    if (interval.Item1 <= (MediumTime)timeUniversal && interval.Item2 >= (MediumTime)timeUniversal)
                        ctx.Timeline.ToolTipManager.Write($"{interval.Item1}{StringTable.RangeSeparator()}{interval.Item2}{StringTable.TextSeparator()}{TimelineTexts.FerryTrain.GetText(null, null)}", SKColors.SkyBlue);
                }
                foreach ((MediumTime, MediumTime) interval in OutOfScopeIntervals)
                {
                    if (interval.Item1 <= (MediumTime)timeUniversal && interval.Item2 >= (MediumTime)timeUniversal)
                        ctx.Timeline.ToolTipManager.Write($"{interval.Item1}{StringTable.RangeSeparator()}{interval.Item2}{StringTable.TextSeparator()}{TimelineTexts.OutOfScope.GetText(null, null)}", SKColors.IndianRed);
                }
            }

            /// <summary>
            /// Finds the activity containing the pointer time. The last activity is treated as
            /// lasting until now. The loop stops at the first match.
            /// </summary>
            protected override void BodyTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.BodyTouch(ctx, pt, timeLocal, timeUniversal);
                SmallTime time = new SmallTime(timeUniversal);
                for (int index = 0; index < Activities.Count; index++)
                {
                    DriverActivityItem item = Activities[index];
                    SmallTime end = (SmallTime)DateTime.UtcNow;
                    if (index < Activities.Count - 1)
                        end = Activities[index + 1].Time;
                    if (item.Time <= time && end > time)
                    {
                        ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(item, (DateTime)end, ctx.TimeZone), lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(item.Activity.Type));
                        break;
                    }
                }
                foreach (DriverCardInsertion insertion in Insertions)
                {
                    if (insertion.TimeBegin <= timeUniversal && insertion.TimeEnd > timeUniversal)
                    {
                        string vehicle = string.IsNullOrEmpty(insertion.VehicleRegistrationNumber) ? StringTable.UnknownVehicle() : insertion.VehicleRegistrationNumber;
                        string distance;
                        // An odometer value of -1 on either end shows the distance as a dash
                        // instead of a subtraction result.
                        if (insertion.OdometerBegin == -1L || insertion.OdometerEnd == -1L)
                            distance = StringTable.Dash();
                        else
                            distance = (insertion.OdometerEnd - insertion.OdometerBegin).ToString();
                        ctx.Timeline.ToolTipManager.Write($"{insertion.TimeBegin}{StringTable.RangeSeparator()}{insertion.TimeEnd}{StringTable.TextSeparator()}{vehicle}{StringTable.OdometerLabel()}{insertion.OdometerBegin}{StringTable.RangeSeparator()}{insertion.OdometerEnd}{StringTable.DistanceLabel()}{distance}{StringTable.DistanceUnit()}", SKColors.White);
                    }
                }
            }
        }

        internal class DriverDataNode : TreeNode
        {
            private readonly Driver driver;
            private readonly List<DriverCardEventItem> events;

            public override string ID => StringTable.DriverDataId();

            public Driver Driver => driver;

            /// <summary>
            /// Events are collected once for the collapsed head overlay. One child is added per
            /// source, then a documents node. This constructor reads driver.DriverData.Sources
            /// directly, and DriverNode adds it only when DriverData is not null.
            /// </summary>
            public DriverDataNode(TreeNode parent, Driver driver) : base(parent)
            {
                Caption = TimelineTexts.DriverData.GetText(null, null);
                this.driver = driver;
                events = CollectEvents(driver);
                foreach (DriverDataSource source in driver.DriverData.Sources)
                    Children.Add(new DriverDataSourceNode(this, source));
                Children.Add(new DocumentsNode(this, driver));
            }

            /// <summary>
            /// Opens the path to this node when the requested object is one of the driver's
            /// documents, then lets the base continue the search.
            /// </summary>
            public override void ExpandObject(object obj)
            {
                if (obj is DriverDocument document && Driver.Documents.IndexOf(document) != -1)
                    ExpandPath();
                base.ExpandObject(obj);
            }

            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                float start = top;
                base.PaintHead(ctx, left, captionRect, ref top);
                // Events are painted over the head only while the node is collapsed. When open,
                // the per-source children show them instead.
                if (!IsOpened)
                    ctx.PaintEvents(events, start, top);
            }

            protected override void HeadTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.HeadTouch(ctx, pt, timeLocal, timeUniversal);
                ShowEventTooltips(ctx, events, pt, timeUniversal);
            }
        }

        internal class NationsNode : TreeNode
        {
            private readonly List<(DateTime, DateTime, Nation)> states;
            private readonly List<(DateTime, DateTime)> gpsCoverage;
            private float headTop;
            private float headBottom;

            public override string ID => StringTable.NationsId();

            public List<(DateTime, DateTime, Nation)> States => states;

            public List<(DateTime, DateTime)> GpsCoverage => gpsCoverage;

            /// <summary>
            /// Markers come from the preferred external source when it exists, otherwise from all
            /// sources. Without any markers the node cannot be opened and gets no children.
            /// </summary>
            public NationsNode(TreeNode parent, Driver driver, List<(DateTime, DateTime, Nation)> states, List<(DateTime, DateTime)> gpsCoverage) : base(parent)
            {
                Caption = TimelineTexts.Nations.GetText(null, null);
                this.states = states;
                this.gpsCoverage = gpsCoverage;
                List<DriverDataSource> sources = driver.DriverData?.Sources ?? new List<DriverDataSource>();
                DriverDataSource preferred = sources.FirstOrDefault(source => source.Source.SourceType == DriverDataSourceType.External && source.Source.SourceName == StringTable.PreferredSourceName());
                List<DriverDataSource> selected;
                if (preferred == null)
                    selected = sources;
                else
                    selected = new List<DriverDataSource> { preferred };
                List<Marker> markers = CollectMarkers(selected);
                if (markers.Count == 0)
                {
                    ButOpen.IsVisible = false;
                    return;
                }
                PlacesNode places = new PlacesNode(this, StringTable.PlacesId(), TimelineTexts.Places.GetText(null, null), markers);
                // Every source except the preferred one gets its own places sub-row. When no
                // preferred source exists, each source appears both in the merged row and in its
                // own row.
                foreach (DriverDataSource source in sources)
                {
                    if (!ReferenceEquals(source, preferred))
                    {
                        List<Marker> sourceMarkers = CollectMarkers(new List<DriverDataSource> { source });
                        if (sourceMarkers.Count > 0)
                            places.AddSource(new PlacesNode(places, StringTable.PlacesSourceIdPrefix() + source.Identity, source.Identity, sourceMarkers));
                    }
                }
                Children.Add(places);
            }

            /// <summary>
            /// The head bounds are recorded so that HeadTouch can limit nation tooltips to this
            /// band. Nations paint from the original top, and the GPS coverage strip sits in the
            /// bottom quarter of the head.
            /// </summary>
            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                headTop = top;
                base.PaintHead(ctx, left, captionRect, ref top);
                headBottom = top;
                float y = headTop;
                PaintNations(ctx, States, ref y);
                foreach ((DateTime, DateTime) coverage in GpsCoverage)
                    ctx.FillRectangle(SKColors.LimeGreen.WithAlpha(140), ctx.Loc(coverage.Item1), headBottom - ctx.LineHeight / 4f, ctx.Loc(coverage.Item2), headBottom - 1f);
            }

            protected override void HeadTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.HeadTouch(ctx, pt, timeLocal, timeUniversal);
                // The GPS coverage tooltip below is written for any pointer position over the
                // head. Only the nation tooltips are limited to the recorded band.
                ShowNationTooltips(ctx, States, headTop, headBottom, pt, timeLocal);
                bool covered = GpsCoverage.Any(coverage => ctx.Loc(coverage.Item1) <= timeLocal && ctx.Loc(coverage.Item2) >= timeLocal);
                ctx.Timeline.ToolTipManager.Write((covered ? TimelineTexts.GpsCovered : TimelineTexts.GpsNotCovered).GetText(null, null), covered ? SKColors.LimeGreen : SKColors.Gray);
            }
        }

        internal class PlacesNode : TreeNode
        {
            private readonly string id;
            private readonly List<Marker> markers;
            private float headTop;
            private float headBottom;

            public override string ID => id;

            public List<Marker> Markers => markers;

            /// <summary>
            /// The open button starts hidden and is shown only when AddSource adds a per-source
            /// sub-row.
            /// </summary>
            public PlacesNode(TreeNode parent, string id, string caption, List<Marker> markers) : base(parent)
            {
                this.id = id;
                Caption = caption;
                this.markers = markers;
                ButOpen.IsVisible = false;
            }

            public void AddSource(PlacesNode node)
            {
                Children.Add(node);
                ButOpen.IsVisible = true;
            }

            /// <summary>
            /// The head bounds are stored so that marker tooltips only respond inside the row this
            /// node painted.
            /// </summary>
            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                headTop = top;
                base.PaintHead(ctx, left, captionRect, ref top);
                headBottom = top;
                float y = headTop;
                PaintMarkers(ctx, Markers, ref y);
            }

            protected override void HeadTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.HeadTouch(ctx, pt, timeLocal, timeUniversal);
                ShowMarkerTooltips(ctx, Markers, headTop, headBottom, pt);
            }
        }

        internal class DocumentsNode : TreeNode
        {
            private readonly Driver driver;

            public override string ID => StringTable.DocumentsId();

            public Driver Driver => driver;

            public DocumentsNode(TreeNode parent, Driver driver) : base(parent)
            {
                Caption = TimelineTexts.Documents.GetText(null, null);
                this.driver = driver;
                ButOpen.IsVisible = false;
            }

            /// <summary>
            /// Undocumented periods are drawn as a yellow band and documents as a sky-blue band
            /// directly below it, both centred in the line. Example: LineHeight 18 gives band 6 and
            /// offset 3, so yellow spans 3–9 and blue 9–15.
            /// </summary>
            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                float band = ctx.LineHeight / 3f;
                float offset = band / 2f;
                if (Driver.Evaluation?.UndocumentedPeriodsInternal?.Items != null)
                    ctx.PaintIntervals(Driver.Evaluation.UndocumentedPeriodsInternal.Items, top + offset, top + offset + band, SKColors.Yellow);
                foreach (DriverDocument document in Driver.Documents)
                    ctx.FillRectangle(SKColors.SkyBlue, ctx.Loc(document.TimeBegin), top + offset + band, ctx.Loc(document.TimeEnd), top + offset + 2f * band);
                base.PaintHead(ctx, left, captionRect, ref top);
            }

            protected override void HeadTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.HeadTouch(ctx, pt, timeLocal, timeUniversal);
                // The null-conditional chain skips undocumented periods when the driver has no
                // evaluation or no items.
                if (Driver.Evaluation?.UndocumentedPeriodsInternal?.Items != null)
                {
                    SmallTime time = (SmallTime)timeUniversal;
                    foreach (SmallTimeInterval interval in Driver.Evaluation.UndocumentedPeriodsInternal.Items)
                    {
                        if (interval.TimeBegin <= time && interval.TimeEnd >= time)
                            ctx.Timeline.ToolTipManager.Write($"{ctx.Loc(interval.TimeBegin.ToDateTime()).ToString(StringTable.DateTimeFormat())}{StringTable.RangeSeparator()}{ctx.Loc(interval.TimeEnd.ToDateTime()).ToString(StringTable.DateTimeFormat())}{StringTable.TextSeparator()}{TimelineTexts.UndocumentedPeriod.GetText(null, null)}", SKColors.Yellow);
                    }
                }
                foreach (DriverDocument document in Driver.Documents)
                {
                    if (document.TimeBegin <= timeUniversal && document.TimeEnd >= timeUniversal)
                        ctx.Timeline.ToolTipManager.Write($"{ctx.Loc(document.TimeBegin).ToString(StringTable.DateTimeFormat())}{StringTable.RangeSeparator()}{ctx.Loc(document.TimeEnd).ToString(StringTable.DateTimeFormat())}{StringTable.TextSeparator()}{lornerex.NorvaBex.API.Localization.locDocuments.GetText(document.Type)}", SKColors.SkyBlue);
                }
            }
        }

        internal class RegulationGroupNode : TreeNode
        {
            private readonly RegulationGroup group;
            private readonly List<DriverRegulation> regulations = new List<DriverRegulation>();
            private readonly List<DriverRegulation> excludedRegulations = new List<DriverRegulation>();
            private readonly HashSet<DriverRegulation> inheritedRegulations = new HashSet<DriverRegulation>();

            public override string ID => $"{StringTable.RegulationGroupIdPrefix()}{Group}";

            public RegulationGroup Group => group;

            public List<DriverRegulation> Regulations => regulations;

            public List<DriverRegulation> ExcludedRegulations => excludedRegulations;

            public bool HasRegulations => Regulations.Count > 0 || ExcludedRegulations.Count > 0;

            /// <summary>
            /// Keeps only regulations whose catalog group matches, splits them into excluded and
            /// other scopes, and sorts each by time. Names the catalog cannot find are dropped.
            /// </summary>
            public RegulationGroupNode(TreeNode parent, Driver driver, RegulationGroup group, string caption) : base(parent)
            {
                this.group = group;
                Caption = caption;
                ButOpen.IsVisible = false;
                foreach (DriverRegulation regulation in driver.InheritedRegulations ?? new List<DriverRegulation>())
                    inheritedRegulations.Add(regulation);
                // Inherited regulations go through a HashSet first, so duplicates among them
                // appear once. A regulation that is both own and inherited is listed twice and is
                // labelled as inherited both times.
                foreach (DriverRegulation regulation in driver.Regulations.Concat(inheritedRegulations))
                {
                    RegulationInfo info = RegulationCatalog.GetInstance().Find(regulation.RegulationName);
                    if (info != null && info.Group == group)
                    {
                        if (regulation.RegulationScope == RegulationScope.Excluded)
                            ExcludedRegulations.Add(regulation);
                        else
                            Regulations.Add(regulation);
                    }
                }
                Regulations.Sort((first, second) => first.Time.CompareTo(second.Time));
                ExcludedRegulations.Sort((first, second) => first.Time.CompareTo(second.Time));
            }

            protected override SKRect MeasureCaption(TimelineContext ctx, float left, float top)
            {
                return base.MeasureCaption(ctx, left, top);
            }

            /// <summary>
            /// The caption is drawn in PaintHead instead, as a block spanning all regulation rows,
            /// so the base caption painting is suppressed.
            /// </summary>
            protected override void PaintCaption(TimelineContext ctx, SKRect rect)
            {
            }

            /// <summary>
            /// Draws one row for active regulations and one for excluded ones, then a dark green
            /// caption block covering those rows. The caption text is centred vertically. Example:
            /// two rows of 18 px put the text at start + 9.
            /// </summary>
            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                float start = top;
                float captionWidth = ctx.MeasureString(Caption) + 8f;
                // Labels start 4 px right of the caption block so they are not drawn underneath
                // it.
                float labelLeft = left + captionWidth + 4f;
                if (Regulations.Count > 0)
                    PaintRegulations(ctx, Regulations, SKColors.Green.WithAlpha(64), labelLeft, ref top);
                if (ExcludedRegulations.Count > 0)
                    PaintRegulations(ctx, ExcludedRegulations, SKColors.Red.WithAlpha(64), labelLeft, ref top);
                ctx.FillRectangle(SKColors.DarkGreen, left, start, captionWidth, top - start);
                ctx.DrawString(left + 4f, start + (top - start - ctx.LineHeight) / 2f, SKColors.White, Caption);
            }

            /// <summary>
            /// Each regulation is marked by a black line at its time. Its label spans until the
            /// next regulation, and the last one runs to the year 2100 so it fills the rest of the
            /// view.
            /// </summary>
            private void PaintRegulations(TimelineContext ctx, List<DriverRegulation> list, SKColor background, float labelLeft, ref float top)
            {
                ctx.FillRectangle(background, ctx.ClientRect.Left, top, ctx.ClientRect.Width, ctx.LineHeight);
                DateTime labelStart = ctx.XToTime(labelLeft);
                for (int index = 0; index < list.Count; index++)
                {
                    DriverRegulation regulation = list[index];
                    DateTime end = new DateTime(2100, 1, 1);
                    ctx.DrawLine(SKColors.Black, regulation.Time, top, regulation.Time, top + ctx.LineHeight);
                    if (index < list.Count - 1)
                        end = list[index + 1].Time;
                    DateTime begin = regulation.Time;
                    // The label start is clamped to the caption's right edge, so a regulation that
                    // began off screen still shows its text.
                    if (begin < labelStart)
                        begin = labelStart;
                    string text = inheritedRegulations.Contains(regulation)
                        ? RegulationCatalog.GetInstance().GetText(regulation) + StringTable.OpenParenthesis() + CommonTexts.Inherited.GetText(null, null) + StringTable.CloseParenthesis()
                        : RegulationCatalog.GetInstance().GetText(regulation);
                    ctx.DrawString(SKColors.White, begin, top, end, StringTable.Space() + text + StringTable.Space(), null, true);
                }
                top += ctx.LineHeight;
            }
        }

        internal class RegulationEvaluationNode : TreeNode
        {
            private readonly DriverRegulationEvaluation evaluation;
            private readonly List<DriverActivityItem> activities;
            private float aetrTop;
            private float aetrBottom;

            public override string ID => StringTable.RegulationEvaluationIdPrefix() + Evaluation.Regulation.Name;

            public DriverRegulationEvaluation Evaluation => evaluation;

            public List<DriverActivityItem> Activities => activities;

            /// <summary>
            /// Opens the path when asked for this evaluation itself or for one of its messages.
            /// </summary>
            public override void ExpandObject(object obj)
            {
                if (obj is DriverRegulationEvaluation other && ReferenceEquals(other, Evaluation))
                    ExpandPath();
                if (obj is Message message && Evaluation.Messages.IndexOf(message) != -1)
                    ExpandPath();
                base.ExpandObject(obj);
            }

            public RegulationEvaluationNode(TreeNode parent, DriverRegulationEvaluation evaluation) : base(parent)
            {
                Caption = RegulationCatalog.GetInstance().GetCaption(evaluation.Regulation);
                this.evaluation = evaluation;
                activities = evaluation.ActivitiesInternal.GetSortedActivities();
            }

            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                float start = top;
                base.PaintHead(ctx, left, captionRect, ref top);
                ctx.PaintMessages(Evaluation.Messages, start, top, false);
            }

            protected override void HeadTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.HeadTouch(ctx, pt, timeLocal, timeUniversal);
                foreach (Message message in Evaluation.Messages)
                {
                    if (message.TimeBegin <= timeUniversal && message.TimeEnd >= timeUniversal)
                        ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(message, ctx.TimeZone), lornerex.NorvaBex.App.GUI2.Localization_Extensions.Color(message));
                }
            }

            /// <summary>
            /// The body layers several strips at fixed fractions of the line height. Example with
            /// LineHeight 20: activities 0–30, safety rests 20–30, AETR days 30–35, night periods
            /// 32.5–35, weekly rests 35–45 (reduced ones 35–40), compensations 45–55. Top ends at
            /// 55.
            /// </summary>
            protected override void PaintBody(TimelineContext ctx, float left, ref float top)
            {
                base.PaintBody(ctx, left, ref top);
                // The last activity's own time is passed as the end, so the final item draws a
                // zero-length segment.
                if (Activities.Count > 0)
                    ctx.PaintActivities(Activities, (DateTime)Activities[Activities.Count - 1].Time, top, 1.5f);
                float safetyTop = top + ctx.LineHeight;
                float safetyBottom = top + ctx.LineHeight * 1.5f;
                ctx.PaintIntervals(Evaluation.SafetyRestsInternal.Items, safetyTop, safetyBottom, SKColors.Green);
                float crewY = top + ctx.LineHeight / 4f;
                foreach (SmallTimeInterval interval in Evaluation.CrewPeriodsInternal.Items)
                    ctx.DrawLine(SKColors.Black, ctx.Loc((DateTime)interval.TimeBegin), crewY, ctx.Loc((DateTime)interval.TimeEnd), crewY);

                float dayTop = top + ctx.LineHeight * 1.5f;
                float dayBottom = dayTop + ctx.LineHeight * 0.25f;
                // The AETR strip bounds are saved for BodyTouch, which only reports AETR days when
                // the pointer is inside them.
                aetrTop = dayTop;
                aetrBottom = dayBottom;
                // Days alternate between pink and misty rose so that neighbouring days stay
                // distinguishable.
                bool odd = true;
                foreach (AetrDayInterval day in Evaluation.AetrDaysInternal.Items)
                {
                    ctx.FillRectangle(odd ? SKColors.Pink : SKColors.MistyRose, ctx.Loc((DateTime)day.TimeBegin), dayTop, ctx.Loc((DateTime)day.TimeEnd), dayBottom);
                    odd = !odd;
                }
                float nightTop = dayTop + ctx.LineHeight * 0.125f;
                foreach (SmallTimeInterval interval in Evaluation.NightPeriodsInternal.Items)
                    ctx.FillRectangle(SKColors.MidnightBlue, ctx.Loc((DateTime)interval.TimeBegin), nightTop, ctx.Loc((DateTime)interval.TimeEnd), dayBottom);

                float restTop = dayBottom;
                float restBottom = restTop + ctx.LineHeight * 0.5f;
                foreach (WeeklyRestInterval rest in Evaluation.WeeklyRestsInternal.Items)
                {
                    // Full weekly rests take the full half line, and reduced rests only a quarter,
                    // so the two are told apart by height.
                    float bottom = rest.IsWeekRest ? restBottom : restTop + ctx.LineHeight * 0.25f;
                    ctx.FillRectangle(SKColors.Blue, ctx.Loc((DateTime)rest.TimeBegin), restTop, ctx.Loc((DateTime)rest.TimeEnd), bottom);
                    ctx.DrawRectangle(SKColors.Navy, ctx.Loc((DateTime)rest.TimeBegin), restTop, ctx.Loc((DateTime)rest.TimeEnd), bottom);
                }

                float compensationTop = restBottom;
                float compensationBottom = compensationTop + ctx.LineHeight * 0.5f;
                foreach (WeeklyRestCompensation compensation in Evaluation.RestCompensationsInternal.Items)
                {
                    // A compensation's extent is its start plus the required minutes. Compensated
                    // ones are outlined orange and open ones filled red. Each placement is linked
                    // to the start by an orange line and drawn green.
                    DateTime end = ((DateTime)compensation.Time).AddMinutes(compensation.RequiredMinutes);
                    if (compensation.Compensated)
                        ctx.DrawRectangle(SKColors.Orange, ctx.Loc((DateTime)compensation.Time), compensationTop, ctx.Loc(end), compensationBottom);
                    else
                        ctx.FillRectangle(SKColors.Red, ctx.Loc((DateTime)compensation.Time), compensationTop, ctx.Loc(end), compensationBottom);
                    foreach (SmallTimeInterval placement in compensation.Placements)
                    {
                        ctx.DrawLine(SKColors.Orange, ctx.Loc((DateTime)compensation.Time), compensationTop, ctx.Loc((DateTime)placement.TimeBegin), compensationTop);
                        ctx.FillRectangle(SKColors.Green, ctx.Loc((DateTime)placement.TimeBegin), compensationTop, ctx.Loc((DateTime)placement.TimeEnd), compensationBottom);
                    }
                }
                top = compensationBottom;
            }

            /// <summary>
            /// Most lists here report only the first interval containing the pointer, using a
            /// half-open [begin, end) test. Activities are read in consecutive pairs, so the last
            /// activity has no tooltip.
            /// </summary>
            protected override void BodyTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.BodyTouch(ctx, pt, timeLocal, timeUniversal);
                for (int index = 0; index < Activities.Count - 1; index++)
                {
                    DriverActivityItem item = Activities[index];
                    DriverActivityItem next = Activities[index + 1];
                    if ((DateTime)item.Time <= timeUniversal && (DateTime)next.Time > timeUniversal)
                    {
                        ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(item, (DateTime)next.Time, ctx.TimeZone), lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(item.Activity.Type));
                        break;
                    }
                }
                foreach (SmallTimeInterval interval in Evaluation.SafetyRestsInternal.Items)
                {
                    if ((DateTime)interval.TimeBegin <= timeUniversal && (DateTime)interval.TimeEnd > timeUniversal)
                    {
                        ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(interval, ctx.TimeZone) + StringTable.RangeSeparator() + TimelineTexts.SafetyRest.GetText(null, null), SKColors.Green);
                        break;
                    }
                }
                foreach (SmallTimeInterval interval in Evaluation.CrewPeriodsInternal.Items)
                {
                    if ((DateTime)interval.TimeBegin <= timeUniversal && (DateTime)interval.TimeEnd > timeUniversal)
                    {
                        ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(interval, ctx.TimeZone) + StringTable.RangeSeparator() + TimelineTexts.CrewPeriod.GetText(null, null), SKColors.White);
                        break;
                    }
                }
                if (pt.Y >= aetrTop && pt.Y < aetrBottom)
                {
                    foreach (AetrDayInterval day in Evaluation.AetrDaysInternal.Items)
                    {
                        if ((DateTime)day.TimeBegin <= timeUniversal && (DateTime)day.TimeEnd > timeUniversal)
                        {
                            ctx.Timeline.ToolTipManager.Write(TimelineTexts.AetrWork.GetText(null, null) + StringTable.LabelSeparator() + lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(new SmallTimeInterval(day.TimeBegin, day.RestBegin), ctx.TimeZone), SKColors.Pink);
                            // When the rest does not start before the day's end, there is no rest
                            // part, so only the work part is shown.
                            if (!(day.RestBegin < day.TimeEnd))
                                break;
                            ctx.Timeline.ToolTipManager.Write(TimelineTexts.AetrRest.GetText(null, null) + StringTable.LabelSeparator() + lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(new SmallTimeInterval(day.RestBegin, day.TimeEnd), ctx.TimeZone), SKColors.White);
                            break;
                        }
                    }
                }
                foreach (SmallTimeInterval interval in Evaluation.NightPeriodsInternal.Items)
                {
                    if ((DateTime)interval.TimeBegin <= timeUniversal && (DateTime)interval.TimeEnd > timeUniversal)
                    {
                        ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(interval, ctx.TimeZone) + StringTable.RangeSeparator() + TimelineTexts.NightPeriod.GetText(null, null), SKColors.LightSteelBlue);
                        break;
                    }
                }
                foreach (WeeklyRestInterval rest in Evaluation.WeeklyRestsInternal.Items)
                {
                    if ((DateTime)rest.TimeBegin <= timeUniversal && (DateTime)rest.TimeEnd > timeUniversal)
                    {
                        TimeSpan duration = (DateTime)rest.TimeEnd - (DateTime)rest.TimeBegin;
                        ctx.Timeline.ToolTipManager.Write($"{ctx.Loc((DateTime)rest.TimeBegin).ToString(StringTable.WeekDateFormat())}{StringTable.RangeSeparator()}{ctx.Loc((DateTime)rest.TimeEnd).ToString(StringTable.WeekDateFormat())}{StringTable.OpenParenthesis()}{duration.ToSmartString(true, 72, false)}{StringTable.CloseParenthesis()}", SKColors.White);
                        ctx.Timeline.ToolTipManager.Write((rest.IsWeekRest ? TimelineTexts.WeeklyRest : TimelineTexts.ReducedWeeklyRest).GetText(null, null), SKColors.SkyBlue);
                        if (rest.IrregularTransportEnd)
                            ctx.Timeline.ToolTipManager.Write(TimelineTexts.IrregularTransportEnd.GetText(null, null), SKColors.White);
                        foreach (WeeklyRestWeek week in rest.Weeks)
                        {
                            // The ISO week number is taken from the day after WeekStart, so the
                            // computed week does not depend on which weekday WeekStart falls.
                            int weekNumber = ISOWeek.GetWeekOfYear(((DateTime)week.WeekStart).AddDays(1d));
                            ctx.Timeline.ToolTipManager.Write(TimelineTexts.WeekAssignment.GetText(null, new List<bbLocParam> { bbLocParam.Count(weekNumber), bbLocParam.Text(TimeSpan.FromMinutes(week.AssignedMinutes).ToSmartString(true, 72, false)) }), SKColors.White);
                        }
                        break;
                    }
                }
                foreach (WeeklyRestCompensation compensation in Evaluation.RestCompensationsInternal.Items)
                {
                    // The end is recomputed the same way as in PaintBody, so the hover area
                    // matches the painted rectangle.
                    DateTime end = ((DateTime)compensation.Time).AddMinutes(compensation.RequiredMinutes);
                    if ((DateTime)compensation.Time <= timeUniversal && end > timeUniversal)
                    {
                        int required = compensation.RequiredMinutes;
                        // Example: 540 required and 300 compensated minutes leave 240 missing.
                        // That value is only shown when the compensation is not complete.
                        int missing = required - compensation.CompensatedMinutes;
                        if (compensation.Compensated)
                            ctx.Timeline.ToolTipManager.Write(TimelineTexts.RestCompensated.GetText(null, new List<bbLocParam> { bbLocParam.Text(TimeSpan.FromMinutes(required).ToSmartString(true, 72, false)) }), SKColors.Orange);
                        else
                            ctx.Timeline.ToolTipManager.Write(TimelineTexts.RestNotCompensated.GetText(null, new List<bbLocParam> { bbLocParam.Text(TimeSpan.FromMinutes(required).ToSmartString(true, 72, false)), bbLocParam.Text(TimeSpan.FromMinutes(missing).ToSmartString(true, 72, false)) }), SKColors.Red);
                        ctx.Timeline.ToolTipManager.Write(TimelineTexts.CompensationDeadline.GetText(null, new List<bbLocParam> { bbLocParam.Text(ctx.Loc((DateTime)compensation.Deadline).ToString(StringTable.WeekDateFormat())) }), SKColors.White);
                    }
                    // Placements are checked even when the pointer is outside the compensation
                    // itself, because placements usually lie elsewhere in time.
                    foreach (SmallTimeInterval placement in compensation.Placements)
                    {
                        if ((DateTime)placement.TimeBegin <= timeUniversal && (DateTime)placement.TimeEnd > timeUniversal)
                        {
                            int minutes = placement.MinuteLength;
                            ctx.Timeline.ToolTipManager.Write(TimelineTexts.CompensationPlacement.GetText(null, new List<bbLocParam> { bbLocParam.Text(TimeSpan.FromMinutes(minutes).ToSmartString(true, 72, false)) }), SKColors.Green);
                        }
                    }
                }
            }
        }

        internal class DriverNode : TreeNode
        {
            private readonly Driver driver;
            private readonly List<(DateTime, DateTime, Nation)> states;
            private readonly List<(DateTime, DateTime)> gpsCoverage;
            private readonly List<DriverCardEventItem> events;

            public static string GetId(Driver driver)
            {
                return StringTable.DriverIdPrefix() + driver.Identity;
            }

            public override string ID => GetId(Driver);

            public Driver Driver => driver;

            public List<(DateTime, DateTime, Nation)> States => states;

            public List<(DateTime, DateTime)> GpsCoverage => gpsCoverage;

            /// <summary>
            /// Marks each card insertion of the selected sources as GPS covered when any GNSS
            /// position falls within a minute of it, then merges overlapping insertions. Example: a
            /// position at 10:00 and an insertion from 10:00:30 to 12:00 give a search start of
            /// 09:59:30; the found 10:00 is not after 12:01, so the insertion counts.
            /// </summary>
            private static List<(DateTime, DateTime)> CollectGpsCoverage(Driver driver)
            {
                List<(DateTime, DateTime)> intervals = new List<(DateTime, DateTime)>();
                List<DriverDataSource> sources = driver.DriverData?.Sources;
                if (sources == null)
                    return intervals;
                DriverDataSource preferred = sources.FirstOrDefault(source => source.Source.SourceType == DriverDataSourceType.External && source.Source.SourceName == StringTable.PreferredSourceName());
                List<DriverDataSource> selected;
                if (preferred == null)
                    selected = sources;
                else
                    selected = new List<DriverDataSource> { preferred };
                List<DateTime> times = new List<DateTime>();
                foreach (DriverDataSource source in selected)
                {
                    foreach (KeyValuePair<MediumTime, GNSSPosition> pair in source.GNSSPositionsInternal.Dictionary)
                        times.Add((DateTime)pair.Key);
                }
                times.Sort();
                if (times.Count == 0)
                    return intervals;
                foreach (DriverDataSource source in selected)
                {
                    foreach (DriverCardInsertion insertion in source.GetCardInsertions())
                    {
                        // BinarySearch returns the bitwise complement of the insertion point when
                        // there is no exact match. `~index` turns it into the first position at or
                        // after the searched time.
                        int index = times.BinarySearch(insertion.TimeBegin.AddMinutes(-1d));
                        if (index < 0)
                            index = ~index;
                        if (index < times.Count && times[index] <= insertion.TimeEnd.AddMinutes(1d))
                            intervals.Add((insertion.TimeBegin, insertion.TimeEnd));
                    }
                }
                // After sorting by start, an interval that starts at or before the last merged end
                // extends it. Example: (08–10) and (09–12) merge into (08–12).
                intervals.Sort((first, second) => first.Item1.CompareTo(second.Item1));
                List<(DateTime, DateTime)> merged = new List<(DateTime, DateTime)>();
                foreach ((DateTime, DateTime) interval in intervals)
                {
                    if (merged.Count > 0 && interval.Item1 <= merged[merged.Count - 1].Item2)
                        merged[merged.Count - 1] = (merged[merged.Count - 1].Item1, interval.Item2 > merged[merged.Count - 1].Item2 ? interval.Item2 : merged[merged.Count - 1].Item2);
                    else
                        merged.Add(interval);
                }
                return merged;
            }

            /// <summary>
            /// Turns nation records into intervals. Each nation lasts until the next record, or
            /// until the latest source TimeEnd for the last one. Example: DE at 08:00, DE at 10:00,
            /// FR at 12:00 with a last time of 15:00 give DE 08–12 and FR 12–15.
            /// </summary>
            private static List<(DateTime, DateTime, Nation)> CollectNations(Driver driver)
            {
                List<(DateTime, DateTime, Nation)> states = new List<(DateTime, DateTime, Nation)>();
                List<DriverDataSource> sources = driver.DriverData?.Sources;
                if (sources == null)
                    return states;
                DriverDataSource preferred = sources.FirstOrDefault(source => source.Source.SourceType == DriverDataSourceType.External && source.Source.SourceName == StringTable.PreferredSourceName());
                List<DriverDataSource> selected;
                if (preferred == null)
                    selected = sources;
                else
                    selected = new List<DriverDataSource> { preferred };
                SortedDictionary<MediumTime, Nation> nations = new SortedDictionary<MediumTime, Nation>();
                DateTime last = DateTime.MinValue;
                foreach (DriverDataSource source in selected)
                {
                    foreach (KeyValuePair<MediumTime, NationAndRegion> pair in source.NationsAndRegionsInternal.Dictionary)
                    {
                        // Default nations are skipped. Within the selected sources, a later source
                        // overwrites an earlier one at the same time key.
                        if (pair.Value.Nation != default)
                            nations[pair.Key] = pair.Value.Nation;
                    }
                    if (source.TimeEnd > last)
                        last = source.TimeEnd;
                }
                List<KeyValuePair<MediumTime, Nation>> list = nations.ToList();
                for (int index = 0; index < list.Count; index++)
                {
                    DateTime begin = (DateTime)list[index].Key;
                    DateTime end = index < list.Count - 1 ? (DateTime)list[index + 1].Key : last;
                    // Zero-length or reversed intervals are dropped. For example, a final record
                    // after the latest TimeEnd produces nothing.
                    if (end <= begin)
                        continue;
                    if (states.Count > 0 && states[states.Count - 1].Item3 == list[index].Value && states[states.Count - 1].Item2 == begin)
                    {
                        states[states.Count - 1] = (states[states.Count - 1].Item1, end, list[index].Value);
                        continue;
                    }
                    states.Add((begin, end, list[index].Value));
                }
                return states;
            }

            /// <summary>
            /// The children follow a fixed order: nations (only if any), driver data (only if
            /// present), driving-time regulations and their evaluations including common ones, then
            /// working-time regulations and their evaluations. Regulation group rows are added only
            /// when they hold regulations.
            /// </summary>
            public DriverNode(TreeNode parent, Driver driver) : base(parent)
            {
                this.driver = driver;
                states = CollectNations(driver);
                gpsCoverage = CollectGpsCoverage(driver);
                events = CollectEvents(driver);
                Caption = TimelineTexts.DriverCaption.GetText(null, new List<bbLocParam> { bbLocParam.Text(Driver.PersonalInformation.FullName.ToString()) });
                if (States.Count > 0)
                    Children.Add(new NationsNode(this, driver, States, GpsCoverage));
                if (driver.DriverData != null)
                    Children.Add(new DriverDataNode(this, driver));
                RegulationGroupNode drivingTime = new RegulationGroupNode(this, driver, RegulationGroup.DrivingTime, StringTable.DrivingTimeGroupCaption());
                if (drivingTime.HasRegulations)
                    Children.Add(drivingTime);
                if (Driver.Evaluation != null)
                {
                    foreach (DriverRegulationEvaluation evaluation in Driver.Evaluation.RegulationEvaluations)
                    {
                        if (evaluation.Regulation.Group == RegulationGroup.DrivingTime || evaluation.Regulation.Group == RegulationGroup.Common)
                            Children.Add(new RegulationEvaluationNode(this, evaluation));
                    }
                }
                RegulationGroupNode workingTime = new RegulationGroupNode(this, driver, RegulationGroup.WorkingTime, StringTable.WorkingTimeGroupCaption());
                if (workingTime.HasRegulations)
                    Children.Add(workingTime);
                if (Driver.Evaluation != null)
                {
                    foreach (DriverRegulationEvaluation evaluation in Driver.Evaluation.RegulationEvaluations)
                    {
                        if (evaluation.Regulation.Group == RegulationGroup.WorkingTime)
                            Children.Add(new RegulationEvaluationNode(this, evaluation));
                    }
                }
            }

            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                float start = top;
                base.PaintHead(ctx, left, captionRect, ref top);
                // While collapsed, the head shows error messages from all evaluations plus card
                // events. Once opened, the children show them separately.
                if (!IsOpened)
                {
                    if (Driver.Evaluation != null)
                    {
                        foreach (DriverRegulationEvaluation evaluation in Driver.Evaluation.RegulationEvaluations)
                            ctx.PaintMessages(evaluation.Messages, start, top, true);
                    }
                    ctx.PaintEvents(events, start, top);
                }
                DriverCompanyInformation company = Driver.CompanyInformation;
                if (company.EmploymentStartDate.HasValue)
                {
                    DateTime begin = company.EmploymentStartDate.Value;
                    // An open-ended employment is drawn up to now. The strip sits 1–3 px above the
                    // head's bottom edge.
                    DateTime end = company.EmploymentEndDate ?? DateTime.UtcNow;
                    ctx.FillRectangle(SKColors.DeepSkyBlue, ctx.Loc(begin), top - 3f, ctx.Loc(end), top - 1f);
                }
            }

            protected override void HeadTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                // Only error messages give tooltips here, which matches the errors-only painting
                // of the collapsed head. The employment tooltip is written for any pointer
                // position over the head.
                base.HeadTouch(ctx, pt, timeLocal, timeUniversal);
                if (Driver.Evaluation != null)
                {
                    foreach (DriverRegulationEvaluation evaluation in Driver.Evaluation.RegulationEvaluations)
                    {
                        foreach (Message message in evaluation.Messages)
                        {
                            if (message.Type == MessageType.Error && message.TimeBegin <= timeUniversal && message.TimeEnd >= timeUniversal)
                                ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(message, ctx.TimeZone), lornerex.NorvaBex.App.GUI2.Localization_Extensions.Color(message));
                        }
                    }
                }
                ShowEventTooltips(ctx, events, pt, timeUniversal);
                DriverCompanyInformation company = Driver.CompanyInformation;
                if (company.EmploymentStartDate.HasValue)
                {
                    string text;
                    if (!company.EmploymentEndDate.HasValue)
                    {
                        text = TimelineTexts.EmployedSince.GetText(null, new List<bbLocParam>
                        {
                            bbLocParam.Text(ctx.Loc(company.EmploymentStartDate.Value).ToString(StringTable.DateFormat()))
                        });
                    }
                    else
                    {
                        text = TimelineTexts.EmployedBetween.GetText(null, new List<bbLocParam>
                        {
                            bbLocParam.Text(ctx.Loc(company.EmploymentStartDate.Value).ToString(StringTable.DateFormat())),
                            bbLocParam.Text(ctx.Loc(company.EmploymentEndDate.Value).ToString(StringTable.DateFormat()))
                        });
                    }
                    ctx.Timeline.ToolTipManager.Write(text, SKColors.DeepSkyBlue);
                }
            }
        }

        internal class DriverSlotNode : TreeNode
        {
            private readonly Vehicle vehicle;
            private readonly List<VehicleActivityItem> activities;

            public static string GetId(Vehicle vehicle)
            {
                return StringTable.DriverSlotIdPrefix() + vehicle.Identity;
            }

            public override string ID => GetId(Vehicle);

            public Vehicle Vehicle => vehicle;

            public List<VehicleActivityItem> Activities => activities;

            /// <summary>
            /// Vehicles without data get an empty activity list, so painting and touch handling
            /// still work.
            /// </summary>
            public DriverSlotNode(TreeNode parent, Vehicle vehicle) : base(parent)
            {
                this.vehicle = vehicle;
                activities = vehicle.VehicleData?.DriverActivitiesInternal.GetSortedActivities() ?? new List<VehicleActivityItem>();
                Caption = TimelineTexts.DriverSlot.GetText(null, null);
            }

            /// <summary>
            /// Activities fill one row and run until now. Card insertions of every card follow in
            /// the next row, labelled with the card holder. Both rows advance top even when empty.
            /// </summary>
            protected override void PaintBody(TimelineContext ctx, float left, ref float top)
            {
                base.PaintBody(ctx, left, ref top);
                ctx.PaintActivities(Activities, DateTime.UtcNow, top, 1f);
                top += ctx.LineHeight;
                foreach (VehicleCard card in Vehicle.VehicleData?.Cards ?? Enumerable.Empty<VehicleCard>())
                {
                    foreach (MediumTimeInterval insertion in card.DriverSlotCardInsertionsInternal.Items)
                    {
                        ctx.FillRectangle(SKColors.White.WithAlpha(64), ctx.Loc((DateTime)insertion.TimeBegin), top, ctx.Loc((DateTime)insertion.TimeEnd), top + ctx.LineHeight);
                        ctx.DrawRectangle(SKColors.White, ctx.Loc((DateTime)insertion.TimeBegin), top, ctx.Loc((DateTime)insertion.TimeEnd), top + ctx.LineHeight);
                        ctx.DrawString(SKColors.White, ctx.Loc((DateTime)insertion.TimeBegin), top, ctx.Loc((DateTime)insertion.TimeEnd), card.CardInfo.CardHolder.ToString(), null, false);
                    }
                }
                top += ctx.LineHeight;
            }

            /// <summary>
            /// The last activity counts as lasting until now. The method returns after the first
            /// match, so only one activity tooltip is shown.
            /// </summary>
            protected override void BodyTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.BodyTouch(ctx, pt, timeLocal, timeUniversal);
                SmallTime time = new SmallTime(timeUniversal);
                for (int index = 0; index < Activities.Count; index++)
                {
                    VehicleActivityItem item = Activities[index];
                    SmallTime end = (SmallTime)DateTime.UtcNow;
                    if (index < Activities.Count - 1)
                        end = Activities[index + 1].Time;
                    if (item.Time <= time && end > time)
                    {
                        ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(item, (DateTime)end, ctx.TimeZone), lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(item.Activity.Type));
                        return;
                    }
                }
            }
        }

        internal class CoDriverSlotNode : TreeNode
        {
            private readonly Vehicle vehicle;
            private readonly List<VehicleActivityItem> activities;

            public static string GetId(Vehicle vehicle)
            {
                return StringTable.CoDriverSlotIdPrefix() + vehicle.Identity;
            }

            public override string ID => GetId(Vehicle);

            public Vehicle Vehicle => vehicle;

            public List<VehicleActivityItem> Activities => activities;

            public CoDriverSlotNode(TreeNode parent, Vehicle vehicle) : base(parent)
            {
                this.vehicle = vehicle;
                activities = vehicle.VehicleData?.CoDriverActivitiesInternal.GetSortedActivities() ?? new List<VehicleActivityItem>();
                Caption = TimelineTexts.CoDriverSlot.GetText(null, null);
            }

            /// <summary>
            /// This mirrors the driver slot node, using the co-driver activities and card
            /// insertions.
            /// </summary>
            protected override void PaintBody(TimelineContext ctx, float left, ref float top)
            {
                base.PaintBody(ctx, left, ref top);
                ctx.PaintActivities(Activities, DateTime.UtcNow, top, 1f);
                top += ctx.LineHeight;
                foreach (VehicleCard card in Vehicle.VehicleData?.Cards ?? Enumerable.Empty<VehicleCard>())
                {
                    foreach (MediumTimeInterval insertion in card.CoDriverSlotCardInsertionsInternal.Items)
                    {
                        ctx.FillRectangle(SKColors.White.WithAlpha(64), ctx.Loc((DateTime)insertion.TimeBegin), top, ctx.Loc((DateTime)insertion.TimeEnd), top + ctx.LineHeight);
                        ctx.DrawRectangle(SKColors.White, ctx.Loc((DateTime)insertion.TimeBegin), top, ctx.Loc((DateTime)insertion.TimeEnd), top + ctx.LineHeight);
                        ctx.DrawString(SKColors.White, ctx.Loc((DateTime)insertion.TimeBegin), top, ctx.Loc((DateTime)insertion.TimeEnd), card.CardInfo.CardHolder.ToString(), null, false);
                    }
                }
                top += ctx.LineHeight;
            }

            protected override void BodyTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.BodyTouch(ctx, pt, timeLocal, timeUniversal);
                SmallTime time = new SmallTime(timeUniversal);
                for (int index = 0; index < Activities.Count; index++)
                {
                    VehicleActivityItem item = Activities[index];
                    SmallTime end = (SmallTime)DateTime.UtcNow;
                    if (index < Activities.Count - 1)
                        end = Activities[index + 1].Time;
                    if (item.Time <= time && end > time)
                    {
                        ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(item, (DateTime)end, ctx.TimeZone), lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(item.Activity.Type));
                        return;
                    }
                }
            }
        }

        internal class VehicleNode : TreeNode
        {
            private readonly Vehicle vehicle;
            private readonly List<(DateTime, DateTime, Nation)> states;
            private readonly List<LoadUnloadOperationItem> operations;
            private readonly List<SmallTimeInterval> downloadedPeriods;
            private float bodyTop;
            private float bodyBottom;

            public static string GetId(Vehicle vehicle)
            {
                return StringTable.VehicleIdPrefix() + vehicle.Identity;
            }

            public override string ID => GetId(Vehicle);

            public Vehicle Vehicle => vehicle;

            public List<(DateTime, DateTime, Nation)> States => states;

            public List<LoadUnloadOperationItem> Operations => operations;

            public List<SmallTimeInterval> DownloadedPeriods => downloadedPeriods;

            /// <summary>
            /// Builds nation intervals like the driver version. The end of the last interval is the
            /// later of the last download time and the newest driver or co-driver activity time.
            /// </summary>
            private static List<(DateTime, DateTime, Nation)> CollectNations(Vehicle vehicle)
            {
                List<(DateTime, DateTime, Nation)> states = new List<(DateTime, DateTime, Nation)>();
                VehicleData data = vehicle.VehicleData;
                if (data == null)
                    return states;
                SortedDictionary<MediumTime, Nation> nations = new SortedDictionary<MediumTime, Nation>();
                foreach (KeyValuePair<MediumTime, NationAndRegion> pair in data.NationsAndRegionsInternal.Dictionary)
                {
                    if (pair.Value.Nation != default)
                        nations[pair.Key] = pair.Value.Nation;
                }
                DateTime last = data.LastVehicleDownload;
                foreach (SmallTime time in data.DriverActivitiesInternal.Dictionary.Keys)
                {
                    if ((DateTime)time > last)
                        last = (DateTime)time;
                }
                foreach (SmallTime time in data.CoDriverActivitiesInternal.Dictionary.Keys)
                {
                    if ((DateTime)time > last)
                        last = (DateTime)time;
                }
                List<KeyValuePair<MediumTime, Nation>> list = nations.ToList();
                for (int index = 0; index < list.Count; index++)
                {
                    DateTime begin = (DateTime)list[index].Key;
                    DateTime end = index < list.Count - 1 ? (DateTime)list[index + 1].Key : last;
                    if (end <= begin)
                        continue;
                    if (states.Count > 0 && states[states.Count - 1].Item3 == list[index].Value && states[states.Count - 1].Item2 == begin)
                    {
                        states[states.Count - 1] = (states[states.Count - 1].Item1, end, list[index].Value);
                        continue;
                    }
                    states.Add((begin, end, list[index].Value));
                }
                return states;
            }

            public VehicleNode(TreeNode parent, Vehicle vehicle) : base(parent)
            {
                this.vehicle = vehicle;
                states = CollectNations(vehicle);
                operations = vehicle.VehicleData?.LoadUnloadOperationsInternal.ToSortedList() ?? new List<LoadUnloadOperationItem>();
                downloadedPeriods = vehicle.VehicleData?.DownloadedPeriodsInternal.Items ?? new List<SmallTimeInterval>();
                Caption = TimelineTexts.VehicleCaption.GetText(null, new List<bbLocParam> { bbLocParam.Text(Vehicle.Identification.ToString()) });
                Children.Add(new DriverSlotNode(this, vehicle));
                Children.Add(new CoDriverSlotNode(this, vehicle));
            }

            /// <summary>
            /// Error messages go into the head's six-row layout. Vehicle events are drawn as orange
            /// bars in the upper half and faults as yellow bars in the lower half, each at least 3
            /// px wide.
            /// </summary>
            protected override void PaintHead(TimelineContext ctx, float left, SKRect captionRect, ref float top)
            {
                float start = top;
                base.PaintHead(ctx, left, captionRect, ref top);
                if (Vehicle.Evaluation != null)
                    ctx.PaintMessages(Vehicle.Evaluation.Messages, start, top, true);
                VehicleEventsAndFaults eventsAndFaults = Vehicle.VehicleData?.EventsAndFaults;
                if (eventsAndFaults == null)
                    return;
                float middle = (start + top) / 2f;
                if (eventsAndFaults.Events != null)
                {
                    foreach (VehicleEvent vehicleEvent in eventsAndFaults.Events)
                        ctx.FillBar(SKColors.Orange, ctx.Loc(vehicleEvent.TimeBegin), start + 2f, ctx.Loc(vehicleEvent.TimeEnd), middle - 1f, 3f);
                }
                if (eventsAndFaults.Faults != null)
                {
                    foreach (VehicleFault fault in eventsAndFaults.Faults)
                        ctx.FillBar(SKColors.Yellow, ctx.Loc(fault.TimeBegin), middle + 1f, ctx.Loc(fault.TimeEnd), top - 2f, 3f);
                }
            }

            protected override void HeadTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.HeadTouch(ctx, pt, timeLocal, timeUniversal);
                if (Vehicle.Evaluation != null)
                {
                    foreach (Message message in Vehicle.Evaluation.Messages)
                    {
                        if (message.Type == MessageType.Error && message.TimeBegin <= timeUniversal && message.TimeEnd >= timeUniversal)
                            ctx.Timeline.ToolTipManager.Write(lornerex.NorvaBex.App.GUI2.Localization_Extensions.ForReports(message, ctx.TimeZone), lornerex.NorvaBex.App.GUI2.Localization_Extensions.Color(message));
                    }
                }
                VehicleEventsAndFaults eventsAndFaults = Vehicle.VehicleData?.EventsAndFaults;
                if (eventsAndFaults == null)
                    return;
                if (eventsAndFaults.Events != null)
                {
                    foreach (VehicleEvent vehicleEvent in eventsAndFaults.Events)
                    {
                        if (IsHit(vehicleEvent.TimeBegin, vehicleEvent.TimeEnd))
                            ctx.Timeline.ToolTipManager.Write(FormatInterval(ctx, vehicleEvent.TimeBegin, vehicleEvent.TimeEnd) + StringTable.EventSeparator() + TimelineTexts.VehicleEvent.GetText(null, new List<bbLocParam> { bbLocParam.Text(global::ShellCore.bbWelmerioAppEventFaultExtensions.ToLocalizedText(vehicleEvent.Type)) }), SKColors.Orange);
                    }
                }
                if (eventsAndFaults.Faults != null)
                {
                    foreach (VehicleFault fault in eventsAndFaults.Faults)
                    {
                        if (IsHit(fault.TimeBegin, fault.TimeEnd))
                            ctx.Timeline.ToolTipManager.Write(FormatInterval(ctx, fault.TimeBegin, fault.TimeEnd) + StringTable.EventSeparator() + TimelineTexts.VehicleFault.GetText(null, new List<bbLocParam> { bbLocParam.Text(global::ShellCore.bbWelmerioAppEventFaultExtensions.ToLocalizedText(fault.Type)) }), SKColors.Yellow);
                    }
                }

                // Accepts the pointer within 1 px of a bar, and widens bars under 3 px to 3 px,
                // matching the painted minimum width.
                bool IsHit(DateTime begin, DateTime end)
                {
                    float x1 = (float)ctx.AxisX.TransformTime(ctx.Loc(begin));
                    float x2 = (float)ctx.AxisX.TransformTime(ctx.Loc(end));
                    if (x2 - x1 < 3f)
                        x2 = x1 + 3f;
                    return pt.X >= x1 - 1f && pt.X <= x2 + 1f;
                }
            }

            internal static SKColor GetOperationColor(LoadUnloadOperation operation)
            {
                switch (operation)
                {
                    case LoadUnloadOperation.Load:
                        return SKColors.SeaGreen;
                    case LoadUnloadOperation.Unload:
                        return SKColors.SteelBlue;
                    case LoadUnloadOperation.LoadAndUnload:
                        return SKColors.Orange;
                    default:
                        return SKColors.Gray;
                }
            }

            internal static string GetOperationText(LoadUnloadOperation operation)
            {
                switch (operation)
                {
                    case LoadUnloadOperation.Load:
                        return TimelineTexts.Load.GetText(null, null);
                    case LoadUnloadOperation.Unload:
                        return TimelineTexts.Unload.GetText(null, null);
                    case LoadUnloadOperation.LoadAndUnload:
                        return TimelineTexts.LoadAndUnload.GetText(null, null);
                    default:
                        return TimelineTexts.UnknownOperation.GetText(null, null);
                }
            }

            /// <summary>
            /// The body starts with the nations row. If that row is empty but operations or
            /// downloaded periods exist, a line is still reserved so they have room. Downloaded
            /// periods take a strip along the bottom. Operations are bars spanning the whole strip
            /// area. bodyBottom is recorded before the children paint.
            /// </summary>
            protected override void PaintBody(TimelineContext ctx, float left, ref float top)
            {
                bodyTop = top;
                PaintNations(ctx, States, ref top);
                if (top == bodyTop && (Operations.Count > 0 || DownloadedPeriods.Count > 0))
                    top += ctx.LineHeight;
                foreach (SmallTimeInterval period in DownloadedPeriods)
                    ctx.FillRectangle(SKColors.LimeGreen.WithAlpha(140), ctx.Loc((DateTime)period.TimeBegin), top - ctx.LineHeight / 4f, ctx.Loc((DateTime)period.TimeEnd), top - 1f);
                foreach (LoadUnloadOperationItem operation in Operations)
                    ctx.FillBar(GetOperationColor(operation.Operation), ctx.Loc((DateTime)operation.Time), bodyTop + 1f, ctx.Loc((DateTime)operation.Time), top - 1f, 3f);
                bodyBottom = top;
                base.PaintBody(ctx, left, ref top);
            }

            protected override void BodyTouch(TimelineContext ctx, SKPoint pt, DateTime timeLocal, DateTime timeUniversal)
            {
                base.BodyTouch(ctx, pt, timeLocal, timeUniversal);
                ShowNationTooltips(ctx, States, bodyTop, bodyBottom, pt, timeLocal);
                // The band check ignores touches outside the nation and operation area, including
                // when no area was painted.
                if (pt.Y < bodyTop || pt.Y > bodyBottom || bodyBottom <= bodyTop)
                    return;
                foreach (LoadUnloadOperationItem operation in Operations)
                {
                    float x = (float)ctx.AxisX.TransformTime(ctx.Loc((DateTime)operation.Time));
                    // The hit range is asymmetric: 2 px left and 4 px right of the operation's x.
                    // This covers the 3 px bar that FillBar draws to the right of x.
                    if (pt.X >= x - 2f && pt.X <= x + 4f)
                        ctx.Timeline.ToolTipManager.Write($"{ctx.Loc((DateTime)operation.Time).ToString(StringTable.DateTimeFormat())}{StringTable.EventSeparator()}{GetOperationText(operation.Operation)}", GetOperationColor(operation.Operation));
                }
                if (DownloadedPeriods.Count > 0)
                {
                    // A time outside every downloaded period shows a red not-downloaded tooltip,
                    // but only when at least one downloaded period exists.
                    SmallTimeInterval period = DownloadedPeriods.FirstOrDefault(item => ctx.Loc((DateTime)item.TimeBegin) <= timeLocal && ctx.Loc((DateTime)item.TimeEnd) >= timeLocal);
                    if (period != null)
                    {
                        ctx.Timeline.ToolTipManager.Write(TimelineTexts.DownloadedPeriod.GetText(null, new List<bbLocParam>
                        {
                            bbLocParam.Text(ctx.Loc((DateTime)period.TimeBegin).ToString(StringTable.DateFormat())),
                            bbLocParam.Text(ctx.Loc((DateTime)period.TimeEnd).ToString(StringTable.DateTimeFormat()))
                        }), SKColors.LimeGreen);
                    }
                    else
                    {
                        ctx.Timeline.ToolTipManager.Write(TimelineTexts.NotDownloaded.GetText(null, null), SKColors.Red);
                    }
                }
                Dictionary<MediumTime, uint> odometer = Vehicle.VehicleData?.OdometerValuesInternal.Dictionary;
                if (odometer == null || odometer.Count == 0)
                    return;
                // The loop finds the closest reading at or before the pointer time and the closest
                // one after it. Example: readings of 1000 at 08:00 and 1120 at 12:00 with the
                // pointer at 10:00 show both readings and a difference of 120. With only one side
                // present, that single reading is shown.
                DateTime? beforeTime = null;
                long beforeValue = 0L;
                DateTime? afterTime = null;
                long afterValue = 0L;
                foreach (KeyValuePair<MediumTime, uint> pair in odometer)
                {
                    DateTime time = (DateTime)pair.Key;
                    if (time <= timeUniversal)
                    {
                        if (beforeTime.HasValue && time <= beforeTime.Value)
                            continue;
                        beforeTime = time;
                        beforeValue = pair.Value;
                    }
                    else
                    {
                        if (afterTime.HasValue && time >= afterTime.Value)
                            continue;
                        afterTime = time;
                        afterValue = pair.Value;
                    }
                }
                if (beforeTime.HasValue && afterTime.HasValue)
                {
                    ctx.Timeline.ToolTipManager.Write(TimelineTexts.OdometerBetween.GetText(null, new List<bbLocParam>
                    {
                        bbLocParam.Text(beforeValue.ToString(StringTable.OdometerFormat())),
                        bbLocParam.Text(ctx.Loc(beforeTime.Value).ToString(StringTable.TooltipTimeFormat())),
                        bbLocParam.Text(afterValue.ToString(StringTable.OdometerFormat())),
                        bbLocParam.Text(ctx.Loc(afterTime.Value).ToString(StringTable.TooltipTimeFormat())),
                        bbLocParam.Text((afterValue - beforeValue).ToString(StringTable.OdometerFormat()))
                    }), SKColors.White);
                    return;
                }
                if (beforeTime.HasValue)
                {
                    ctx.Timeline.ToolTipManager.Write(TimelineTexts.OdometerValue.GetText(null, new List<bbLocParam>
                    {
                        bbLocParam.Text(beforeValue.ToString(StringTable.OdometerFormat())),
                        bbLocParam.Text(ctx.Loc(beforeTime.Value).ToString(StringTable.TooltipTimeFormat()))
                    }), SKColors.White);
                    return;
                }
                if (afterTime.HasValue)
                {
                    ctx.Timeline.ToolTipManager.Write(TimelineTexts.OdometerValue.GetText(null, new List<bbLocParam>
                    {
                        bbLocParam.Text(afterValue.ToString(StringTable.OdometerFormat())),
                        bbLocParam.Text(ctx.Loc(afterTime.Value).ToString(StringTable.TooltipTimeFormat()))
                    }), SKColors.White);
                }
            }
        }

        /// <summary>
        /// One drawable place or load/unload point. Nation and Source apply to place markers, and
        /// Operation only to LoadUnload markers. The unused fields stay default.
        /// </summary>
        internal readonly record struct Marker(DateTime Time, MarkerKind Kind, NationAndRegionSource Source, Nation Nation, LoadUnloadOperation Operation);

        /// <summary>
        /// Begin and End draw triangles, Position draws a cross, and LoadUnload draws a circle.
        /// Only Begin and Position get a nation label.
        /// </summary>
        internal enum MarkerKind
        {
            Begin = 0,
            End = 1,
            Position = 2,
            LoadUnload = 3,
        }
    }
}
