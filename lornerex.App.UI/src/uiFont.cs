/*
 * Describes a font either by family, style and size or by a loaded font resource, and builds the
 * SkiaSharp font only when needed. Prepare creates the SKFont on first use and measures the "X"
 * box. Changes go through Reset, which disposes the native font and takes a new VersionID from a
 * counter shared by all instances; the setters and Assign methods then raise OnFontChanged
 * synchronously. uiFontHolder lets an object follow its theme's font until one of its setters is
 * used, at which point it takes a private copy.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public class uiFont {
    public delegate void OnFontChangedDelegate(uiFont font);
    public event OnFontChangedDelegate? OnFontChanged;

    /// <summary>
    /// Counter shared by all instances; Interlocked keeps the IDs unique across threads.
    /// </summary>
    private static long VERSION_ID;

    /// <summary>
    /// A loaded resource whose typeface takes priority over familyName in Prepare.
    /// </summary>
    private uiFontResource? resourceHolder;
    private SKFont? nativeFont;
    /// <summary>
    /// Cached system-font lookup for the current family and style.
    /// </summary>
    private uiFontResource? systemHolder;

    private string? familyName = "Arial";
    private uiFontStyle style;
    private float size = 10;
    /// <summary>
    /// Width of "X" and the line height; meaningful only after Prepare has run.
    /// </summary>
    private SKSize xSize = new(8, 8);

    public uiFont() {
        Assign("Arial", uiFontStyle.Normal, 12);
    }

    public uiFont(string? fontFamily, uiFontStyle style, float size) {
        Assign(fontFamily, style, size);
    }

    /// <summary>
    /// Throws unless the resource is loaded, because Prepare reads the typeface without waiting.
    /// </summary>
    public uiFont(uiFontResource resource, float size) {
        if (!resource.IsLoaded) {
            throw new InvalidOperationException("Font resource must be loaded before use. Use await resource.WaitForLoadAsync() first.");
        }
        resourceHolder = resource;
        this.size = size;
    }

    /// <summary>
    /// Changes on every Reset, so anyone who kept an earlier value can tell the font has changed
    /// since.
    /// </summary>
    public long VersionID { get; private set; }

    /// <summary>
    /// Typeface priority is the resource first, then the system font for the family and style
    /// (looked up once and kept in systemHolder), then the Skia default. Skia's Ascent is negative,
    /// so Descent minus Ascent is the full line height; for example, -9 and 3 give 12.
    /// </summary>
    private void Prepare() {
        if (nativeFont != null) return;
        nativeFont = new SKFont();
        if (resourceHolder != null) {
            nativeFont.Typeface = resourceHolder.Typeface!;
        } else if (familyName != null) {
            systemHolder ??= uiFontResource.FromSystemFont(familyName, style);
            nativeFont.Typeface = systemHolder.Typeface!;
        } else {
            nativeFont.Typeface = SKTypeface.Default;
        }
        nativeFont.Size = size;
        nativeFont.Subpixel = true;
        nativeFont.Edging = SKFontEdging.SubpixelAntialias;
        nativeFont.Hinting = SKFontHinting.Full;
        xSize.Width = nativeFont.MeasureText("X");
        xSize.Height = nativeFont.Metrics.Descent - nativeFont.Metrics.Ascent;
    }

    /// <summary>
    /// An SKFont obtained earlier from NativeFont is disposed here, so it must not be used after
    /// any change.
    /// </summary>
    private void Reset() {
        if (nativeFont != null) {
            nativeFont.Dispose();
            nativeFont = null;
        }

        VersionID = Interlocked.Increment(ref VERSION_ID);
    }

    public SKFont NativeFont {
        get {
            Prepare();
            return nativeFont!;
        }
    }

    public SKSize XSize {
        get {
            Prepare();
            return xSize;
        }
    }

    /// <summary>
    /// Width of length "X" glyphs; for example, 8 units per X and a length of 5 give 40.
    /// </summary>
    public float XWidth_x(int length) {
        return XSize.Width * length;
    }

    public float XHeight_x(int length) {
        return XSize.Height * length;
    }

    public float MeasureString(string str) {
        return NativeFont.MeasureText(str);
    }

    [dataPropertyAttribute("FamilyName", 100, null, true)]
    public string? FamilyName {
        get {
            return familyName;
        }
        set {
            if (value == null) {
                familyName = "Arial";
                return;
            }
            if (value == familyName) return;
            // Family and style changes drop systemHolder so the next Prepare looks up the matching
            // system font. A held resource still wins in Prepare.
            Reset();
            systemHolder = null;
            familyName = value;
            RaiseFontChanged();
        }
    }

    [dataPropertyAttribute("Style", 110, null, true)]
    public uiFontStyle Style {
        get { return style; }
        set {
            if (value == style) return;

            Reset();
            systemHolder = null;
            style = value;
            RaiseFontChanged();
        }
    }

    [dataPropertyAttribute("Size", 120, null, true)]
    public float Size {
        get { return size; }
        set {
            if (size == value) return;
            // Size leaves systemHolder alone, because the typeface does not depend on size.
            Reset();
            size = value;
            RaiseFontChanged();
        }
    }

    public void Assign(string? familyName, uiFontStyle style, float size) {
        // No-op when all three values match. Otherwise it raises the event once and leaves
        // resourceHolder unchanged.
        if (FamilyName == familyName && this.style == style && this.size == size) {
            return;
        }
        this.familyName = familyName;
        this.style = style;
        this.size = size;
        systemHolder = null;
        Reset();
        RaiseFontChanged();
    }

    /// <summary>
    /// Copies the fields and shares the same resource and system holder objects. It always resets
    /// and raises the event, even when nothing differs.
    /// </summary>
    public void AssignFrom(uiFont other) {
        familyName = other.familyName;
        style = other.style;
        size = other.size;
        resourceHolder = other.resourceHolder;
        systemHolder = other.systemHolder;
        Reset();
        RaiseFontChanged();
    }

    public void AssignTo(uiFont other) {
        other.AssignFrom(this);
    }

    private void RaiseFontChanged() {
        OnFontChanged?.Invoke(this);
    }
}

/// <summary>
/// Resolves font values against parent.Theme.Font until a setter or SetFont gives it a private
/// font.
/// </summary>
public class uiFontHolder {
    private uiFont? internalFont;
    private uiObject parent;

    public uiFontHolder(uiObject parent) {
        if (parent == null) {
            throw new ArgumentNullException(nameof(parent));
        }
        this.parent = parent;
    }

    public uiObject Parent {
        get => parent;
        // Changing the parent drops any custom font, so the new parent's theme applies.
        set {
            ResetToThemeFont();
            parent = value;
        }
    }

    public uiFont? FontReference {
        get {
            return internalFont ?? parent.Theme.Font;
        }
    }


    public string? FamilyName {
        get { return internalFont?.FamilyName ?? parent.Theme.Font.FamilyName; }
        set {
            EnsureInternalFont();
            internalFont!.FamilyName = value;
        }
    }

    public uiFontStyle Style {
        get { return internalFont?.Style ?? parent.Theme.Font.Style; }
        set {
            EnsureInternalFont();
            internalFont!.Style = value;
        }
    }

    public float Size {
        get { return internalFont?.Size ?? parent.Theme.Font.Size; }
        set {
            EnsureInternalFont();
            internalFont!.Size = value;
        }
    }

    public void SetFont(string? familyName, uiFontStyle style, float size) {
        EnsureInternalFont();
        internalFont!.Assign(familyName, style, size);
    }

    public void SetFont(uiFont font) {
        if (font == null) throw new ArgumentNullException(nameof(font));
        EnsureInternalFont();
        internalFont!.AssignFrom(font);
    }

    public void SetFont(uiFontResource resource, float size) {
        // Replaces the private font with one built from the resource, without copying theme
        // values.
        internalFont = new uiFont(resource, size);
    }

    public bool HasCustomFont {
        get { return internalFont != null; }
    }

    public void ResetToThemeFont() {
        internalFont = null;
    }

    /// <summary>
    /// Copy on write: the first write clones the theme font, so edits never touch the shared theme
    /// font, and later theme changes no longer reach this holder.
    /// </summary>
    private void EnsureInternalFont() {
        if (internalFont == null) {
            internalFont = new uiFont();
            internalFont.AssignFrom(parent.Theme.Font);
        }
    }
}
