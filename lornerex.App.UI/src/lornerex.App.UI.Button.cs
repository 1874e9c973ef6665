/*
 * Builds a clickable tile that shows a caption, an image, or both, arranged in a grid that is
 * rebuilt whenever the content changes. uiButtonSetup is a fluent wrapper: its methods write
 * straight to the button, return themselves for chaining, and convert back to uiButton implicitly.
 * Caption, image and alignment changes all go through UpdateContentLayout, which picks one of four
 * grid arrangements and invalidates layout. At measure time the button reports a text baseline
 * adjusted for padding and image height. At paint time it colours the text by state and dims the
 * image when disabled.
 */
using lornerex.App.Localization;
using SkiaSharp;
using System;

namespace lornerex.App.UI
{
    public class uiButtonSetup : uiTileSetup<uiButtonSetup>
    {
        private uiButton button;

        public uiButtonSetup(uiButton button) : base(button)
        {
            this.button = button;
        }

        public static implicit operator uiButton(uiButtonSetup s) => s.button;

        public uiButtonSetup Caption(string value)
        {
            button.Caption = value;
            return this;
        }

        public uiButtonSetup Caption(bbLoc loc)
        {
            // The localized string is applied through the Caption setter, so each delivered value
            // refreshes the layout just like a direct assignment.
            button.LocBind(loc, s => button.Caption = s);
            return this;
        }

        public uiButtonSetup Image(RES_BITMAP resource, float? width = null, float? height = null)
        {
            button.SetImage(resource, width, height);
            return this;
        }

        /// <summary>
        /// String sizes are parsed by the button's ParseValue. A null height leaves the image's
        /// current height request unchanged.
        /// </summary>
        public uiButtonSetup Image(RES_BITMAP resource, string width, string height = null)
        {
            var w = button.ParseValue(width);
            var h = height == null ? (float?)null : button.ParseValue(height);
            button.SetImage(resource, w, h);
            return this;
        }

        public uiButtonSetup Image(uiBitmapResource resource, float? width = null, float? height = null)
        {
            button.SetImage(resource, width, height);
            return this;
        }

        public uiButtonSetup Image(uiBitmapResource resource, string width, string height = null)
        {
            var w = button.ParseValue(width);
            var h = height == null ? (float?)null : button.ParseValue(height);
            button.SetImage(resource, w, h);
            return this;
        }

        public uiButtonSetup CaptionPadding(string value)
        {
            button.CaptionPadding = button.ParseThickness(value);
            return this;
        }

        public uiButtonSetup CaptionIconPadding(string value)
        {
            button.CaptionIconPadding = button.ParseThickness(value);
            return this;
        }

        public uiButtonSetup FontSize(string value)
        {
            button.TextControl.Setup.FontSize(value);
            return this;
        }

        public uiButtonSetup ContentAlign(uiAlign horizontal, uiAlign vertical)
        {
            button.ContentHAlign = horizontal;
            button.ContentVAlign = vertical;
            // The alignment properties are only read inside UpdateContentLayout, so the layout
            // must be rebuilt here for them to take effect.
            button.RefreshContentLayout();
            return this;
        }

        public uiButtonSetup OnClick(Action<uiButton> handler)
        {
            // A null handler is ignored. Otherwise the tile passed to OnClick is cast back to
            // uiButton for the caller.
            if (handler != null)
                button.OnClick += tile => handler((uiButton)tile);

            return this;
        }
    }

    [dataComponent("Button")]
    public class uiButton : uiTile
    {
        public uiThickness CaptionPadding { get; set; } = new();
        public uiThickness CaptionIconPadding { get; set; } = new();
        public uiAlign ContentHAlign { get; set; } = uiAlign.Center;
        public uiAlign ContentVAlign { get; set; } = uiAlign.Center;

        public uiButton(string classes = null, uiStyle style = null) : base(classes, style)
        {
            // Design creates the child controls and theme defaults before Style.Apply runs, so the
            // style is applied to a fully built control.
            Design();
            Style.Apply(this, classes);
        }

        public uiButtonSetup Setup { get; private set; }
        public uiText TextControl { get; private set; }
        public uiImage ImageControl { get; private set; }

        private void Design()
        {
            // Setup must exist first because the rest of Design configures the button through it.
            Setup = new uiButtonSetup(this);

            CaptionPadding = Theme.ParseThickness(Theme.Button_CaptionPadding);
            CaptionIconPadding = Theme.ParseThickness(Theme.Button_CaptionIconPadding);

            Setup
                .Padding(0)
                .Width_Min("1h")
                .Height_Min("1h")
                .Border(Theme.Color_ButtonBorder, Theme.Button_BorderWidth)
                .Rounding(Theme.Button_Rounding);

            // The image and text both start in grid cell 0,0 and hidden. UpdateContentLayout later
            // decides which of them are shown and where.
            ImageControl = new uiImage();
            ImageControl.Setup
                .Layout_Grid(0, 0, 1, 1, uiAlign.Center, uiAlign.Center)
                .Size("1h", "1h")
                .Padding("0.1h");
            ImageControl.IsVisible = false;
            Add(ImageControl);

            TextControl = new uiText();
            TextControl.IsSingleLine = false;
            TextControl.Setup
                .Layout_Grid(0, 0, 1, 1, uiAlign.Center, uiAlign.Center)
                .Width_ContentOrFit()
                .Height_Content();
            TextControl.IsVisible = false;
            Add(TextControl);

            UpdateContentLayout();
        }

        private string caption = string.Empty;

        [dataProperty(Order = 10000, EditCaption = true)]
        public string Caption
        {
            get => caption;
            set
            {
                // Assigning the same caption again does nothing. A new value updates the text
                // child and re-runs the content layout, where null counts as no text.
                if (caption != value)
                {
                    caption = value;
                    TextControl.Text = value;
                    UpdateContentLayout();
                }
            }
        }

        /// <summary>
        /// A null resource yields a null bitmap, which removes the image.
        /// </summary>
        public void SetImage(RES_BITMAP resource, float? width = null, float? height = null)
            => SetImage(resource?.Bitmap, width, height);

        public void SetImage(uiBitmapResource resource, float? width = null, float? height = null)
        {
            ImageControl.Bitmap = resource;

            // A missing width or height keeps the image's existing size request, which starts at
            // 1h by 1h from Design.
            if (width.HasValue)
            {
                ImageControl.Width.Request.Mode = uiSizeMode.Constant;
                ImageControl.Width.Request.Value = width.Value;
            }

            if (height.HasValue)
            {
                ImageControl.Height.Request.Mode = uiSizeMode.Constant;
                ImageControl.Height.Request.Value = height.Value;
            }

            UpdateContentLayout();
        }

        public uiBitmapResource Image
        {
            get => ImageControl.Bitmap;
            set => SetImage(value);
        }

        internal void RefreshContentLayout() => UpdateContentLayout();

        /// <summary>
        /// Chooses the grid from the content present: image only, text only, both side by side, or
        /// none. An image counts only when its resource has a loaded Image; a non-null Bitmap alone
        /// is not enough.
        /// </summary>
        private void UpdateContentLayout()
        {
            var hasText = !string.IsNullOrEmpty(caption);
            var hasImage = ImageControl.Bitmap?.Image != null;

            if (hasImage && !hasText)
            {
                Setup
                    .Grid(1, 1, uiSizeMode.Content, uiSizeMode.Content, 1f, 1f, ContentHAlign, ContentVAlign);

                ImageControl.Setup
                    .Layout_Grid(0, 0, 1, 1, ContentHAlign, ContentVAlign)
                    .Show();

                TextControl.Setup.Hide();
            }
            else if (hasText && !hasImage)
            {
                // Text alone gets a single ContentOrFit column and uses CaptionPadding.
                Setup
                    .Grid(1, 1, uiSizeMode.Content, uiSizeMode.Content, 1f, 1f, ContentHAlign, ContentVAlign)
                    .GridCol(0, uiSizeMode.ContentOrFit, 1f, 0, float.MaxValue, true);

                ImageControl.Setup.Hide();

                TextControl.Setup
                    .Layout_Grid(0, 0, 1, 1, ContentHAlign, ContentVAlign)
                    .Padding(CaptionPadding)
                    .Show();
            }
            else if (hasText && hasImage)
            {
                // With both present, the image takes content-sized column 0 and the text takes
                // ContentOrFit column 1, padded by CaptionIconPadding instead of CaptionPadding.
                Setup
                    .Grid(2, 1, uiSizeMode.Content, uiSizeMode.Content, 1f, 1f, ContentHAlign, ContentVAlign)
                    .GridCol(0, uiSizeMode.Content, 1f, 0f, float.MaxValue)
                    .GridCol(1, uiSizeMode.ContentOrFit, 1f, 0, float.MaxValue, true);

                ImageControl.Setup
                    .Layout_Grid(0, 0, 1, 1, ContentHAlign, ContentVAlign)
                    .Show();

                TextControl.Setup
                    .Layout_Grid(1, 0, 1, 1, ContentHAlign, ContentVAlign)
                    .Padding(CaptionIconPadding)
                    .Show();
            }
            else
            {
                Setup.Grid(1, 1, uiSizeMode.Content, uiSizeMode.Content, 1f, 1f, ContentHAlign, ContentVAlign);
                ImageControl.Setup.Hide();
                TextControl.Setup.Hide();
            }

            // Every branch ends here, so the new grid is always remeasured.
            Invalidate_Layout();
        }

        protected override uiMeasureResult LayoutMeasure(uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
        {
            // The base measure runs first, and the baseline logic below reads the children's
            // LastMeasureResult values.
            var result = base.LayoutMeasure(availableWidth, availableHeight);

            if (TextControl.IsVisible && TextControl.Lines.Length > 1)
            {
                // Multi-line captions report a baseline offset of -1, a negative value like those
                // the single-line branch skips.
                result.BaselineOffset = -1f;
                return result;
            }

            if (TextControl.IsVisible && TextControl.Lines.Length == 1)
            {
                var textResult = TextControl.LayoutState.LastMeasureResult;
                float textBaseline = textResult.BaselineOffset;

                if (textBaseline >= 0f)
                {
                    // The baseline is the top padding, plus the text's centring offset within a
                    // taller image row, plus the text's own baseline. For example, an image 32
                    // high and text 20 high give (32 - 20) / 2 = 6; with top padding 4 and text
                    // baseline 15 the result is 25. An image shorter than the text adds 0.
                    float offset = Padding.Top;

                    if (ImageControl.IsVisible)
                    {
                        var imageResult = ImageControl.LayoutState.LastMeasureResult;
                        float imageHeight = Math.Max(imageResult.Height, textResult.Height);
                        float imageTop = (imageHeight - textResult.Height) / 2f;
                        offset += imageTop;
                    }

                    result.BaselineOffset = offset + textBaseline;
                }
            }

            return result;
        }

        protected override void BeginPaint(SKCanvas c)
        {
            // The text colour is refreshed from the tile state on every paint.
            TextControl.ColorForeground = GetStateFore();

            // Disabled buttons show the image in greyscale at half opacity. uiImageEffect raises
            // OnChanged only on real changes, so repeating these assignments on each paint
            // notifies only when the state switches.
            if (CurrentState == TileState.Disabled)
            {
                ImageControl.Effect.GrayScale = true;
                ImageControl.Effect.Opacity = 0.5f;
            }
            else
            {
                ImageControl.Effect.GrayScale = false;
                ImageControl.Effect.Opacity = 1.0f;
            }

            base.BeginPaint(c);
        }
    }
}
