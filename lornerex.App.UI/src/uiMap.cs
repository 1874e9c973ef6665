using SkiaSharp;
using lornerex.App.Location;
using lornerex.App.Location.OpenStreetMaps;

namespace lornerex.App.UI;

/// <summary>
/// A 2D Slippy Map (OpenStreetMap based) component.
/// Uses Web Mercator projection and the common {Z}/{X}/{Y} tile scheme.
/// GPS coordinates are converted to Mercator world coordinates and drawn
/// directly in the uiView2D world through its matrix – tiles, paths and points
/// all live in that single world space, so pan/zoom is one coherent transform.
/// </summary>
[dataComponent("Map")]
public class uiMap : uiView2D
{
    /// <summary>
    /// Zoom level z has 2^z tiles per row, and each tile spans 256 / 2^z world units, so the whole
    /// world stays 256 units wide at every level.
    /// </summary>
    private const int TILE_SIZE = 256; // pixels
    /// <summary>
    /// Upper bound for tile requests; at zoom levels above this the level-19 tiles are stretched
    /// instead.
    /// </summary>
    private const int MAX_TILE_ZOOM = 19;
    /// <summary>
    /// Soft bound: eviction never removes tiles drawn in the current paint, so a single frame may
    /// leave more than this cached.
    /// </summary>
    private const int TILE_CACHE_LIMIT = 128; // max cached tiles (2D)

    // Re-center the internal (world-relative) origin once the pan offset grows
    // beyond this threshold to keep float precision at high zoom levels.
    private const float REBASE_THRESHOLD = (1 << 21); // 2,097,152 pixels

    // Absolute (unfolded) position of the world origin in Mercator world-pixel space.
    private double originX;
    private double originY;

    /// <summary>
    /// Keyed by (zoom, column, row); an entry is created on first request and stays until
    /// EvictTiles removes it.
    /// </summary>
    private readonly Dictionary<(int z, int x, int y), TileEntry> tiles = [];
    private long paintCounter;

    /// <summary>
    /// Constructor order matters here: the zoom limits must be set before ZoomLevel is assigned,
    /// otherwise the value could be clamped against defaults.
    /// </summary>
    public uiMap(string classes = null, uiStyle style = null)
      : base(classes, style)
    {
        Setup = new uiMapSetup(this);

        ViewZoomMin = 1;
        // 2^19 matches MAX_TILE_ZOOM, so the deepest zoom shows the finest tiles one world unit
        // per screen pixel times 2^19.
        ViewZoomMax = (1 << 19);

        // Default location at zoom level 8
        Navigate(50.1066393, 15.7919816);
        ZoomLevel = 8;

        Setup.ColorBackground(new SKColor(119, 136, 153)); // slate gray
    }

    public uiMapSetup Setup { get; private set; }

    #region Coordinate conversion

    /// <summary>
    /// Maps longitude -180..180 linearly onto 0..256 world units; for example, longitude 0 gives
    /// 128.
    /// </summary>
    static double MercatorX(double lon) => (lon + 180.0) / 360.0 * TILE_SIZE;
    /// <summary>
    /// Web Mercator Y: the equator gives 128 and north is toward 0. At the poles tan and 1/cos
    /// diverge, so inputs should stay within the usual Mercator latitude range (about ±85.05°).
    /// </summary>
    static double MercatorY(double lat)
    {
        var latRad = lat * Math.PI / 180.0;
        return (1 - Math.Log(Math.Tan(latRad) + 1.0 / Math.Cos(latRad)) / Math.PI) / 2.0 * TILE_SIZE;
    }

    static double InvMercatorX(double x) => x / TILE_SIZE * 360.0 - 180.0;
    /// <summary>
    /// Inverse of MercatorY: y = 128 gives latitude 0 and y = 0 gives about 85.05°.
    /// </summary>
    static double InvMercatorY(double y)
    {
        var mercN = Math.PI - 2.0 * Math.PI * y / TILE_SIZE;
        return 180.0 / Math.PI * Math.Atan(Math.Sinh(mercN));
    }

    #endregion

    #region Public API

    /// <summary>Latitude of the view center.</summary>
    public double Latitude => InvMercatorY(originY + ViewPosition.Y);

    /// <summary>Longitude of the view center.</summary>
    public double Longitude => InvMercatorX(originX + ViewPosition.X);

    /// <summary>Fractional zoom level (log2 of the zoom factor, 2^z).</summary>
    public double ZoomLevel
    {
        // Zoom factor 256 reads as level 8; a factor of 1 reads as level 0.
        get => Math.Log2(ViewZoom);
        set => ViewZoom = (float) Math.Pow(2, value);
    }

    /// <summary>Navigates (pans) the map so that the given coordinates are in the view center.</summary>
    public void Navigate(double lat, double lon)
    {
        // The whole position goes into the double-precision origin and the float pan offset is
        // reset, so precision does not depend on how far the map was panned.
        originX = MercatorX(lon);
        originY = MercatorY(lat);

        ViewPosition = new SKPoint(0, 0);

        // The arguments are passed through as they stand to the base view's Invalidate.
        Invalidate(0, false, false);
    }

    /// <summary>Navigates (pans and zooms) the map so that the given coordinates are in the view center.</summary>
    public void Navigate(double lat, double lon, double zoomLevel)
    {
        Navigate(lat, lon);
        // The center is set before the zoom, so the new zoom is applied around the point that was
        // just navigated to.
        ZoomLevel = zoomLevel;
    }

    public void Navigate(bbCoordinates c) => Navigate(c.Latitude, c.Longitude);

    // Folds the current pan offset into the world origin and zeroes the offset,
    // keeping the same on-screen position but resetting float precision.
    private void RebaseOrigin()
    {
        // The origin and offset are changed together, so origin + ViewPosition, and with it every
        // converted coordinate, stays the same.
        var p = ViewPosition;
        originX += p.X;
        originY += p.Y;
        ViewPosition = new SKPoint(0, 0);
    }

    /// <summary>
    /// The rebase check runs after base.Animate so it sees the pan offset as updated by this
    /// frame's animation.
    /// </summary>
    public override void Animate(uiAnimationContext ac)
    {
        base.Animate(ac);

        // The translation ViewPosition is stored in world units (the world-to-
        // screen matrix multiplies it by ViewZoom), so its on-screen magnitude
        // is ViewPosition * ViewZoom; compare that against the threshold.
        var p = ViewPosition;
        if (Math.Max(Math.Abs(p.X), Math.Abs(p.Y)) * ViewZoom > REBASE_THRESHOLD)
            RebaseOrigin();
    }

    #endregion

    #region Coordinate conversion (world)

    /// <summary>Converts geographic coordinates into the view's world coordinates.</summary>
    public SKPoint CoordinatesToWorld(bbCoordinates c)
        => new((float) (MercatorX(c.Longitude) - originX),
               (float) (MercatorY(c.Latitude) - originY));

    /// <summary>Converts view world coordinates back to geographic coordinates.</summary>
    public bbCoordinates WorldToCoordinates(SKPoint world)
        => new(InvMercatorX(originX + world.X), InvMercatorY(originY + world.Y));

    /// <summary>Converts geographic coordinates to screen coordinates (map local space).</summary>
    public SKPoint WorldToPixel(bbCoordinates c) => WorldToScreen(CoordinatesToWorld(c));
    /// <summary>
    /// The argument order is (lon, lat), the opposite of Navigate, and it is passed on as new(lon,
    /// lat).
    /// </summary>
    public SKPoint WorldToPixel(double lon, double lat) => WorldToPixel(new(lon, lat));

    /// <summary>Converts local (screen) coordinates back to geographic coordinates.</summary>
    public bbCoordinates PixelToWorld(SKPoint local) => WorldToCoordinates(ScreenToWorld(local));

    #endregion

    #region Tiles

    private class TileEntry
    {
        public bbOSMTile Tile;
        public long LastUsed;
    }

    /// <summary>
    /// A missing tile is created here; its load callback repaints the map so the image appears as
    /// soon as it arrives. Using the tile stamps it with the current paint number for LRU eviction.
    /// </summary>
    private TileEntry GetTile(int z, int x, int y)
    {
        var key = (z, x, y);
        if (!tiles.TryGetValue(key, out var e))
        {
            // Failed or empty downloads produce null data, which becomes a null image and is drawn
            // as an outline placeholder instead.
            e = new TileEntry { Tile = new bbOSMTile(x, y, z, data => data is null ? null : SKImage.FromEncodedData(data)) };
            e.Tile.OnLoaded = () => Invalidate(0, false, false);
            tiles[key] = e;
        }

        e.LastUsed = paintCounter;
        return e;
    }

    /// <summary>
    /// Called at the end of each paint. Only tiles that were not drawn in this frame can be
    /// removed, so the visible set is never dropped even if it goes over the limit.
    /// </summary>
    private void EvictTiles()
    {
        if (tiles.Count <= TILE_CACHE_LIMIT)
            return;

        // drop least recently used tiles that were NOT just used
        var toRemove = tiles.Where(t => t.Value.LastUsed != paintCounter)
          .OrderBy(t => t.Value.LastUsed)
          .Take(tiles.Count - TILE_CACHE_LIMIT)
          .ToList();

        foreach (var k in toRemove)
        {
            // The callback is detached so that a download still in progress for an evicted tile
            // does not keep forcing repaints.
            k.Value.Tile.OnLoaded = null;
            (k.Value.Tile.ImageObject as IDisposable)?.Dispose();
            tiles.Remove(k.Key);
        }
    }

    protected override void PaintWorld(SKCanvas c, SKRect visibleWorld)
    {
        // A new paint number is what separates tiles "used this frame" from stale ones during
        // eviction.
        paintCounter++;

        // zoom level of the map tiles (integer; serve up/down for fractional)
        int z = (int) Math.Round(Math.Log2(ViewZoom));
        if (z < 0) z = 0;
        if (z > MAX_TILE_ZOOM) z = MAX_TILE_ZOOM;

        int tileCountInRow;

        // world-pixel range of the tiles: shared across zoom levels (base 256)
        double tileWorld;
        int x0, y0, x1, y1;

        // limit number of tiles to draw = 8x8=64 tiles per view
        for (; ; z--)
        {
            tileWorld = (double) TILE_SIZE / (1 << z);
            tileCountInRow = 1 << z;

            // originX is added so the indices come from absolute Mercator positions rather than
            // the rebased view coordinates.
            x0 = (int) Math.Floor((visibleWorld.Left + originX) / tileWorld);
            y0 = (int) Math.Floor((visibleWorld.Top + originY) / tileWorld);
            x1 = (int) Math.Floor((visibleWorld.Right + originX) / tileWorld);
            y1 = (int) Math.Floor((visibleWorld.Bottom + originY) / tileWorld);

            // non negative rows and columns
            if (x0 < 0) x0 = 0;
            if (y0 < 0) y0 = 0;
            // Tiles outside the world are clipped; horizontal wraparound is not drawn.
            if (x1 > tileCountInRow - 1) x1 = tileCountInRow - 1;
            if (y1 > tileCountInRow - 1) y1 = tileCountInRow - 1;

            // The product is computed in long so a very large index range cannot overflow before
            // it is compared.
            if ((long) (x1 - x0 + 1) * (y1 - y0 + 1) <= 8 * 8 || z == 0)
                break;
        }

        using var paint = new SKPaint();

        for (int x = x0; x <= x1; x++)
        {
            for (int y = y0; y <= y1; y++)
            {
                // Tile world-pixel rect (distinct from the view's world units)
                var tileRect = new SKRect((float) (x * tileWorld - originX), (float) (y * tileWorld - originY),
                                          (float) ((x + 1) * tileWorld - originX), (float) ((y + 1) * tileWorld - originY));

                var tile = GetTile(z, x, y);

                if (tile.Tile.ImageObject is SKImage img)
                {
                    // Draw the image to fill the tile rect with linear filtering
                    // and linear mipmaps.
                    c.DrawImage(img, tileRect, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear));
                }
                else
                {
                    paint.Style = SKPaintStyle.Stroke;
                    // The stroke width is divided by the zoom so the outline stays about one
                    // screen pixel wide whatever the zoom level.
                    paint.StrokeWidth = 1f / ViewZoom;
                    paint.Color = tile.Tile.State == bbOSMTileState.Error ? SKColors.Red.WithAlpha(0x60) : SKColors.Gray.WithAlpha(0x40);
                    c.DrawRect(tileRect, paint);
                }
            }
        }

        // Eviction runs after all GetTile calls, so every tile stamped in this paint is protected
        // from removal.
        EvictTiles();

        // The base is painted last, so anything it draws sits on top of the tiles.
        base.PaintWorld(c, visibleWorld);
    }

    /// <summary>Raised after the map is painted – lets listeners draw an extra overlay.</summary>
    public delegate void PaintOverlayHandler(uiMap map, SKCanvas c);
    public event PaintOverlayHandler OnPaintOverlay;

    #endregion

    #region Drawing helpers

    /// <summary>Draws an arbitrary path/line defined by two geographic coordinates.</summary>
    public void DrawPath(SKCanvas c, bbCoordinates start, bbCoordinates end, SKColor color, float strokeWidth = 4)
    {
        using var paint = new SKPaint();
        paint.Color = color;
        paint.StrokeWidth = strokeWidth;
        paint.IsStroke = true;
        paint.IsAntialias = true;
        paint.StrokeCap = SKStrokeCap.Round;

        // The endpoints go through the view transform, which suggests the canvas is in screen
        // space when this is called; the same holds for the other drawing helpers.
        var p1 = WorldToPixel(start);
        var p2 = WorldToPixel(end);
        c.DrawLine(p1, p2, paint);
    }

    /// <summary>Draws a poly-line (e.g. route or planned path) through a list of geographic coordinates.</summary>
    public void DrawPolyline(SKCanvas c, IReadOnlyList<bbCoordinates> points, SKColor color, float strokeWidth = 4, float arrowsEveryPx = 0)
    {
        if (points.Count < 2) return;

        using var paint = new SKPaint();
        paint.Color = color;
        paint.StrokeWidth = strokeWidth;
        paint.IsStroke = true;
        paint.IsAntialias = true;
        paint.StrokeCap = SKStrokeCap.Round;
        paint.StrokeJoin = SKStrokeJoin.Round;

        using var path = new SKPath();
        using var arrows = arrowsEveryPx > 0 ? new SKPath() : null;

        // Starting halfway through the spacing puts the first arrow half a spacing from the start.
        // For example, with a spacing of 100 px the first arrow is 50 px along the line.
        float arrowOffset = arrowsEveryPx / 2; // phase offset to balance interior arrows
        float arrowLen = 18f; // full arrow length along the path direction
        float arrowHalf = 5.5f; // half-width across the path

        // Process each vertex in world space and map it onto the screen.
        var matrix = CalculateMatrix();

        // Duplicate filtering (radius - larger values create bigger gaps plus sharper clipped corners)
        float threshold = 2.0f / ViewZoom; 
        float thr2 = threshold * threshold;
        
        var prevWorld = CoordinatesToWorld(points[0]);
        var prevScreen = matrix.MapPoint(prevWorld);
        path.MoveTo(prevScreen);

        for (int i = 1; i < points.Count; i++)
        {
            var curWorld = CoordinatesToWorld(points[i]);
            float ddx = curWorld.X - prevWorld.X;
            float ddy = curWorld.Y - prevWorld.Y;
            
            // Remove points closer than threshold, but ALWAYS keep the last point
            if (i < points.Count - 1 && (ddx * ddx + ddy * ddy) < thr2)
                continue;

            var curScreen = matrix.MapPoint(curWorld);

            path.LineTo(curScreen);

            // Arrows every arrowsEveryPx along the actual screen segment from prevScreen to curScreen
            if (arrows != null)
            {
                var sdx = curScreen.X - prevScreen.X;
                var sdy = curScreen.Y - prevScreen.Y;
                // This holds the squared length; the square root is taken below only when the
                // segment is not degenerate.
                float segLen = sdx * sdx + sdy * sdy;
                
                if (segLen > 0.0001f)
                {
                    // Despite the name, this is the plain segment length in pixels.
                    float invSegLen = (float) Math.Sqrt(segLen);
                    float ux = sdx / invSegLen;
                    float uy = sdy / invSegLen;
                    
                    float startX = prevScreen.X;
                    float startY = prevScreen.Y;
                    float remainSegLen = invSegLen;
                    
                    // arrowOffset carries the distance already covered since the last arrow from
                    // one segment into the next, so spacing stays even across vertices.
                    while (arrowOffset + remainSegLen >= arrowsEveryPx)
                    {
                        float advance = arrowsEveryPx - arrowOffset;
                        startX += ux * advance;
                        startY += uy * advance;
                        remainSegLen -= advance;
                        
                        arrowOffset = 0f;
                        
                        // arrow centered at the intersection point
                        float tipX = startX + ux * (arrowLen / 2);
                        float tipY = startY + uy * (arrowLen / 2);
                        float endX = startX - ux * (arrowLen / 2);
                        float endY = startY - uy * (arrowLen / 2);

                        arrows.MoveTo(tipX, tipY);
                        arrows.LineTo(endX - uy * arrowHalf, endY + ux * arrowHalf);
                        arrows.LineTo(endX + uy * arrowHalf, endY - ux * arrowHalf);
                        arrows.Close();
                    }
                    
                    arrowOffset += remainSegLen;
                }
            }

            prevWorld = curWorld;
            prevScreen = curScreen;
        }

        c.DrawPath(path, paint);

        // draw path arrows (dir arrows) in the same color as path
        if (arrows != null && !arrows.IsEmpty)
        {
            using var arrowFill = new SKPaint();
            // The arrows are drawn fully opaque so they stay visible over a semi-transparent line.
            arrowFill.Color = color.WithAlpha(255);
            arrowFill.Style = SKPaintStyle.Fill;
            arrowFill.IsAntialias = true;
            c.DrawPath(arrows, arrowFill);
        }
    }

    /// <summary>Draws a point marker at a geographic coordinate.</summary>
    public void DrawPoint(SKCanvas c, bbCoordinates pos, SKColor color, float radius = 6)
    {
        using var paint = new SKPaint();
        paint.Color = color;
        paint.Style = SKPaintStyle.Fill;
        paint.IsAntialias = true;

        var px = WorldToPixel(pos);
        c.DrawCircle(px, radius, paint);
    }

    /// <summary>Draws markers at a list of geographic coordinates.</summary>
    public void DrawPoints(SKCanvas c, IReadOnlyList<bbCoordinates> points, SKColor color, float radius = 6)
    {
        // Mapping through a single matrix computed once avoids recalculating the transform for
        // every point.
        if (points.Count == 0) return;

        using var paint = new SKPaint();
        paint.Color = color;
        paint.Style = SKPaintStyle.Fill;
        paint.IsAntialias = true;

        // mapped from world space through the view matrix,
        // so markers stay fixed to their geographic location on pan/zoom
        var matrix = CalculateMatrix();
        foreach (var p in points)
        {
            var world = CoordinatesToWorld(p);
            var screen = matrix.MapPoint(world);
            c.DrawCircle(screen, radius, paint);
        }
    }

    #endregion

    #region Overlay and attribution

    /// <summary>
    /// Overlay listeners draw after the base paint, and the attribution is painted last so that
    /// nothing covers it.
    /// </summary>
    protected override void PostPaint(SKCanvas c)
    {
        base.PostPaint(c);

        // Notify listeners (external overlay - navigation, routes, markers...)
        OnPaintOverlay?.Invoke(this, c);

        // OpenStreetMap requires this attribution to be visible on its tiles
        PaintAttribution(c);
    }

    private void PaintAttribution(SKCanvas c)
    {
        string text = "© OpenStreetMap";

        var font = this.Style.Theme.Font.NativeFont;
       
        float w = font.MeasureText(text);
        var r = GetPaddingRect();

        float pad = 4;
        
        // The text is placed at the bottom-right of the padding rect, with a background that
        // reaches the right and bottom edges.
        float x = r.Right - w - 2 * pad;
        float y = r.Bottom - pad;

        using var bg = new SKPaint();
        bg.Color = SKColors.White.WithAlpha(0xB4);
        bg.Style = SKPaintStyle.Fill;
        
        c.DrawRect(new SKRect(x - pad, y - font.Size, r.Right, r.Bottom), bg);
        
        bg.Color = new SKColor(60, 60, 60);
        c.DrawText(text, x, y - pad / 2, font, bg);
    }
    #endregion
}
