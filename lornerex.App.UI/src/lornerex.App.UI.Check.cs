/*
 * Draws its own square checkbox or circle mark on a tile whose backgrounds and border are all
 * transparent, and toggles IsChecked on click. uiCheckSetup sets the checked state, render mode
 * and border and fill colours fluently. The mark is centred, sized at 62% of the padding rect's
 * smaller side, and gets an inner fill when checked.
 */
using SkiaSharp;
using System;

namespace lornerex.App.UI
{
    public class uiCheckSetup : uiTileSetup<uiCheckSetup>
    {
        private uiCheck check;

        public uiCheckSetup(uiCheck check) : base(check)
        {
            this.check = check;
        }

        public static implicit operator uiCheck(uiCheckSetup s) => s.check;

        public uiCheckSetup Checked(bool value = true)
        {
            check.IsChecked = value;
            return this;
        }

        public uiCheckSetup Mode(uiCheckRenderMode mode)
        {
            check.RenderMode = mode;
            return this;
        }

        public uiCheckSetup Colors(SKColor? border = null, SKColor? fill = null)
        {
            // Only the colours supplied are changed; a null argument keeps the current one.
            if (border.HasValue)
                check.ColorBorder = border.Value;
            if (fill.HasValue)
                check.ColorFill = fill.Value;
            return this;
        }

        public uiCheckSetup OnChanged(Action<uiCheck> handler)
        {
            check.OnCheckChanged += handler;
            return this;
        }
    }

    [dataComponent("Check")]
    public class uiCheck : uiTile
    {
        private uiCheckRenderMode renderMode;

        public uiCheck(string classes = null, uiStyle style = null) : base(classes, style)
        {
            Setup = new uiCheckSetup(this);

            // Every tile background state and the border are transparent, so only the mark drawn
            // in PrePaint is visible.
            Setup
                .Width("1h")
                .Height("1h")
                .Padding(0)
                .ColorNormalBack(SKColors.Transparent)
                .ColorHoverBack(SKColors.Transparent)
                .ColorPressedBack(SKColors.Transparent)
                .ColorDisabledBack(SKColors.Transparent)
                .Border(SKColors.Transparent, 0);

            ColorCheckedBack = SKColors.Transparent;
            ColorBorder = Theme.Color_Line;
            ColorFill = Theme.Color_Accent;

            Style.Apply(this, classes);
        }

        public uiCheckSetup Setup { get; private set; }

        public uiCheckRenderMode RenderMode
        {
            get => renderMode;
            set
            {
                if (renderMode != value)
                {
                    renderMode = value;
                    Invalidate();
                }
            }
        }

        public SKColor ColorBorder { get; set; }
        public SKColor ColorFill { get; set; }

        public event Action<uiCheck> OnCheckChanged;

        /// <summary>
        /// The state flips before OnCheckChanged and the base click run, so all handlers read the
        /// new value. In this class OnCheckChanged is raised only here, not when IsChecked is set
        /// in code.
        /// </summary>
        protected override void RaiseClick()
        {
            IsChecked = !IsChecked;
            OnCheckChanged?.Invoke(this);
            base.RaiseClick();
        }

        protected override void PrePaint(SKCanvas c)
        {
            base.PrePaint(c);

            var rect = GetPaddingRect();
            // With zero or negative space, nothing is drawn.
            if (rect.Width <= 0 || rect.Height <= 0)
                return;

            // For example, a 20 by 20 padding rect gives size 12.4, corner radius 3.1 and stroke
            // width max(1, 1.116) = 1.116. The checked fill is inset 2.976 on each side, leaving
            // 6.448.
            float size = Math.Min(rect.Width, rect.Height) * 0.62f;
            float x = rect.MidX - size / 2f;
            float y = rect.MidY - size / 2f;
            var box = new SKRect(x, y, x + size, y + size);
            float radius = size * 0.25f;

            bool disabled = CurrentState == TileState.Disabled;

            using (var p = new SKPaint { IsAntialias = true })
            {
                p.IsStroke = true;
                p.StrokeWidth = Math.Max(1f, size * 0.09f);
                // Border colour priority is disabled first, then focused, then ColorBorder.
                p.Color = disabled ? Theme.Color_Disabled : IsFocused ? Theme.Color_Focus : ColorBorder;

                // The outline is inset by half the stroke width so the stroke stays inside the
                // box.
                var stroke = SKRect.Inflate(box, -p.StrokeWidth / 2f, -p.StrokeWidth / 2f);
                if (renderMode == uiCheckRenderMode.Circle)
                    c.DrawCircle(box.MidX, box.MidY, stroke.Width / 2f, p);
                else
                    c.DrawRoundRect(stroke, radius, radius, p);

                if (IsChecked)
                {
                    float inset = size * 0.24f;
                    var fillRect = SKRect.Inflate(box, -inset, -inset);
                    p.IsStroke = false;
                    p.Color = disabled ? Theme.Color_Disabled : ColorFill;

                    if (renderMode == uiCheckRenderMode.Circle)
                        c.DrawCircle(box.MidX, box.MidY, fillRect.Width / 2f, p);
                    else
                        c.DrawRoundRect(fillRect, radius * 0.6f, radius * 0.6f, p);
                }
            }
        }

        /// <summary>
        /// The empty override means the base PostPaint is not called for this control.
        /// </summary>
        protected override void PostPaint(SKCanvas c)
        {
        }
    }
}
