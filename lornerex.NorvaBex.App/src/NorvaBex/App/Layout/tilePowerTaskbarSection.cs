/*
 * Builds a clickable, rounded, bordered tile with an optional icon and a group of three stacked
 * text labels: caption, value and detail. The constructor builds and styles all parts at once. The
 * chainable setters then fill them in, and each returns the tile. The icon and detail label start
 * hidden. They are shown by SetImage and by a SetDetail call with non-empty text.
 */
using lornerex.App.UI;
using SkiaSharp;

namespace NorvaBex.App.Layout;

internal class tilePowerTaskbarSection : uiTile
{
    public tilePowerTaskbarSection(string? name = null, uiStyle? style = null) : base(name, style)
    {
        // Setup runs in the constructor, so every label and the icon exist before any setter is
        // called.
        _01_SetUp();
    }

    private uiImage _image;
    public  uiImage IconImage    { get => _image;   private set => _image = value; }

    private uiText  _texts;
    public  uiText  CaptionLabel { get => _texts;   private set => _texts = value; }

    private uiText  _subtext;
    public  uiText  ValueLabel   { get => _subtext; private set => _subtext = value; }

    private uiText  _detail;
    public  uiText  DetailLabel  { get => _detail;  private set => _detail = value; }

    private void _01_SetUp()
    {
        Setup
            .Layout_Flow(null, null, false, false)
            .Width_Content(a.nj.쯚쮛(), null)
            .Height_Content(a.nj.쯚쯊(), null)
            .Padding(a.nj.쯚쮦())
            .Spacing(a.nj.쯚쯮())
            .Rounding(a.nj.쯚쯮())
            .Border(SKColor.Parse(a.nj.쯚쯓()), 1f, true, true, true, true)
            .ColorNormalBack(SKColors.White)
            .ColorHoverBack(SKColor.Parse(a.nj.쯚쮶()))
            .ColorPressedBack(SKColor.Parse(a.nj.쯚쮇()));

        // Hidden until SetImage gives it a bitmap.
        IconImage = new uiImage();
        IconImage.Setup
            .Layout_Flow(null, uiAlign.CenterVert, false, false)
            .Size(a.nj.쯚쯘(), a.nj.쯚쯘())
            .Hide();
        Add(IconImage);

        // The labels are grouped in a nested object, so the tile's own children are just the icon
        // and this group.
        var texts = Add<uiObject>(item =>
        {
            item.Setup
                .Layout_Flow(null, null, false, false)
                .Width_ContentOrFit()
                .Height_Content();
        });
        CaptionLabel = texts.Add<uiText>(item =>
        {
            item.Setup
                .Layout_Flow(null, null, false, true)
                .Height_Content()
                .ColorForeground(SKColor.Parse(a.nj.쮢쯫()));
        });

        ValueLabel = texts.Add<uiText>(item =>
        {
            item.Setup
                .Layout_Flow(null, null, false, true)
                .Height_Content()
                .FontSize(a.nj.쮢쮣())
                .FontBold()
                .ColorForeground(SKColor.Parse(a.nj.쮉쯀()));
        });
        // Hidden until SetDetail receives non-empty text.
        DetailLabel = texts.Add<uiText>(item =>
        {
            item.Setup
                .Layout_Flow(null, null, false, true)
                .Height_Content()
                .FontSize(a.nj.쮢쯎())
                .ColorForeground(SKColors.Gray)
                .Hide();
        });
    }

    public tilePowerTaskbarSection SetCaption(string iText)
    {
        CaptionLabel.Text = iText;
        return this;
    }

    public tilePowerTaskbarSection SetValue(string subtext)
    {
        ValueLabel.Text = subtext;
        return this;
    }

    /// <summary>
    /// The color persists, because the single-argument SetValue leaves ValueLabel's color
    /// unchanged.
    /// </summary>
    public tilePowerTaskbarSection SetValue(string subtext, SKColor forecolor)
    {
        ValueLabel.Text = subtext;
        ValueLabel.ColorForeground = forecolor;
        return this;
    }

    public tilePowerTaskbarSection SetDetail(string detail)
    {
        DetailLabel.Text = detail;
        // Null or empty text hides the label; for example, SetDetail("") clears it and hides it.
        DetailLabel.IsVisible = !string.IsNullOrEmpty(detail);
        return this;
    }

    public tilePowerTaskbarSection SetImage(RES_BITMAP image)
    {
        IconImage.Bitmap = image.Bitmap;
        // Once shown, nothing in this class hides the icon again.
        IconImage.IsVisible = true;
        return this;
    }

    public tilePowerTaskbarSection SetValueColor(SKColor color)
    {
        ValueLabel.ColorForeground = color;
        return this;
    }
}
