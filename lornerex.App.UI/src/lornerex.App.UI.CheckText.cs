/*
 * Combines a uiCheck and a text label in a two-column row and toggles the check when the row is
 * clicked. uiCheckTextSetup forwards caption, state, mode and colour settings to the inner check
 * or label. The row's OnCheckChanged is raised from the inner check's OnCheckedChanged event, and
 * IsChecked reads and writes the inner check directly.
 */
using lornerex.App.Localization;
using SkiaSharp;
using System;

namespace lornerex.App.UI
{
    public class uiCheckTextSetup : uiTileSetup<uiCheckTextSetup>
    {
        private uiCheckText check;

        public uiCheckTextSetup(uiCheckText check) : base(check)
        {
            this.check = check;
        }

        public static implicit operator uiCheckText(uiCheckTextSetup s) => s.check;

        public uiCheckTextSetup Caption(string value)
        {
            // The caption is written to the label as plain text, with no localization binding.
            check.Label.Text = value;
            return this;
        }

        public uiCheckTextSetup Checked(bool value = true)
        {
            check.IsChecked = value;
            return this;
        }

        public uiCheckTextSetup Mode(uiCheckRenderMode mode)
        {
            check.Check.RenderMode = mode;
            return this;
        }

        public uiCheckTextSetup Colors(SKColor? border = null, SKColor? fill = null)
        {
            check.Check.Setup.Colors(border, fill);
            return this;
        }

        public uiCheckTextSetup OnChanged(Action<uiCheckText> handler)
        {
            check.OnCheckChanged += handler;
            return this;
        }
    }

    [dataComponent("CheckText")]
    public class uiCheckText : uiTile
    {
        public event Action<uiCheckText> OnCheckChanged;

        public uiCheckText(string classes = null, uiStyle style = null) : base(classes, style)
        {
            Setup = new uiCheckTextSetup(this);

            // Column 0 is sized to the check; column 1 is sized to the label's content or to the
            // remaining width.
            Setup
                .Width_Content()
                .Height_Content()
                .Padding("0.25h 0.15h")
                .Rounding("0.25x")
                .Border(SKColors.Transparent, 0)
                .Grid(2, 1, uiSizeMode.Content, uiSizeMode.Content, 1, 1)
                .GridCol(0, uiSizeMode.Content, 1, 0, float.MaxValue)
                .GridCol(1, uiSizeMode.ContentOrFit, 1, 0, float.MaxValue, true);

            ColorNormalBack = SKColors.Transparent;
            // Hover and press shade the row with black at alpha 12 and 24 out of 255.
            ColorHoverBack = SKColors.Black.WithAlpha(12);
            ColorPressedBack = SKColors.Black.WithAlpha(24);
            ColorDisabledBack = SKColors.Transparent;
            ColorCheckedBack = SKColors.Transparent;

            Check = Add<uiCheck>(ch =>
            {
                ch.Setup
                    .Layout_Grid(0, 0, 1, 1, valign: uiAlign.Center)
                    .Margin("0 0 0.5h 0");
            });

            Label = Add<uiText>(t =>
            {
                t.Setup
                    .Layout_Grid(1, 0, 1, 1, valign: uiAlign.Center)
                    .Width_ContentOrFit()
                    .Height_Content()
                    .Text("");
            });

            // A click on the row flips the inner check through its IsChecked property rather than
            // by clicking it.
            base.OnClick += _ =>
            {
                Check.IsChecked = !Check.IsChecked;
            };
            // This control's OnCheckChanged follows the inner check's OnCheckedChanged event and
            // passes itself as the sender.
            Check.OnCheckedChanged += _ => OnCheckChanged?.Invoke(this);

            Style.Apply(this, classes);
        }

        public uiCheckTextSetup Setup { get; private set; }
        public uiCheck Check { get; private set; }
        public uiText Label { get; private set; }

        public bool IsChecked
        {
            get => Check.IsChecked;
            set => Check.IsChecked = value;
        }
    }
}
