/*
 * Sets a tile's state colours, click handler and checked state through chainable calls that write
 * straight to the wrapped tile. The generic base takes its own derived type as T, so setups built
 * on it keep their type through a chain. String colours are parsed by the tile and then take the
 * SKColor path.
 */
using System;
using SkiaSharp;

namespace lornerex.App.UI
{
    /// <summary>
    /// Fluent setup of a tile (and of the controls built on it): state colours, click and check.
    /// Every method returns the setup so calls chain.
    /// </summary>
    public class uiTileSetup<T> : uiObjectSetupBase<T> where T : uiTileSetup<T>
    {
        /// <summary>
        /// The tile that every call writes to; fixed at construction.
        /// </summary>
        private readonly uiTile tile;

        public uiTileSetup(uiTile tile) : base(tile)
        {
            this.tile = tile;
        }

        /// <summary>
        /// Only the normal colours call Invalidate. The hover, pressed, disabled and checked
        /// colours below are only stored.
        /// </summary>
        public T ColorNormalBack(SKColor color) { tile.ColorNormalBack = color; tile.Invalidate(); return (T)this; }
        /// <summary>
        /// The cast to T is valid because T is constrained to derive from this setup.
        /// </summary>
        public T ColorNormalBack(string color) => ColorNormalBack(tile.ParseColor(color));
        public T ColorNormalFore(SKColor color) { tile.ColorNormalFore = color; tile.Invalidate(); return (T)this; }
        public T ColorNormalFore(string color) => ColorNormalFore(tile.ParseColor(color));
        public T ColorHoverBack(SKColor color) { tile.ColorHoverBack = color; return (T)this; }
        public T ColorHoverBack(string color) => ColorHoverBack(tile.ParseColor(color));
        public T ColorHoverFore(SKColor color) { tile.ColorHoverFore = color; return (T)this; }
        public T ColorHoverFore(string color) => ColorHoverFore(tile.ParseColor(color));
        public T ColorPressedBack(SKColor color) { tile.ColorPressedBack = color; return (T)this; }
        public T ColorPressedBack(string color) => ColorPressedBack(tile.ParseColor(color));
        public T ColorPressedFore(SKColor color) { tile.ColorPressedFore = color; return (T)this; }
        public T ColorPressedFore(string color) => ColorPressedFore(tile.ParseColor(color));
        public T ColorDisabledBack(SKColor color) { tile.ColorDisabledBack = color; return (T)this; }
        public T ColorDisabledBack(string color) => ColorDisabledBack(tile.ParseColor(color));
        public T ColorDisabledFore(SKColor color) { tile.ColorDisabledFore = color; return (T)this; }
        public T ColorDisabledFore(string color) => ColorDisabledFore(tile.ParseColor(color));
        public T ColorCheckedBack(SKColor color) { tile.ColorCheckedBack = color; return (T)this; }
        public T ColorCheckedBack(string color) => ColorCheckedBack(tile.ParseColor(color));
        public T ColorCheckedFore(SKColor color) { tile.ColorCheckedFore = color; return (T)this; }
        public T ColorCheckedFore(string color) => ColorCheckedFore(tile.ParseColor(color));

        /// <summary>A null handler is ignored.</summary>
        public T OnClick(Action<uiTile> handler)
        {
            // Handlers are added, not replaced, so calling OnClick twice attaches both.
            if (handler != null) tile.OnClick += handler;
            return (T)this;
        }

        /// <summary>
        /// Called with no argument it checks the tile; pass false to uncheck.
        /// </summary>
        public T Checked(bool isChecked = true) { tile.IsChecked = isChecked; return (T)this; }
    }

    /// <summary>Setup of a plain tile.</summary>
    public class uiTileSetup : uiTileSetup<uiTileSetup>
    {
        /// <summary>
        /// Closes the type parameter, so plain tiles can chain calls without a type argument.
        /// </summary>
        public uiTileSetup(uiTile tile) : base(tile) { }
    }
}
