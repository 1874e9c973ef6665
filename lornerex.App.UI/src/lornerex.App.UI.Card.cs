/*
 * Builds a panel with an optional header row (icon and caption) above a content area that can be
 * collapsed by clicking the header. uiCardSetup forwards its fluent calls to the card's
 * properties. Caption, icon and collapsible changes all go through UpdateHeaderVisibility, which
 * shows or hides the header and icon, copies the header colours onto the header tile, and
 * reapplies the collapse state. IsCollapsed toggles the content's visibility and raises
 * OnCollapseChanged. During painting the caption colour follows the header's hover and pressed
 * state.
 */
using lornerex.App.Localization;
using SkiaSharp;
using System;

namespace lornerex.App.UI
{
    public class uiCardSetup : uiObjectSetupBase<uiCardSetup>
    {
        private uiCard card;

        public uiCardSetup(uiCard card) : base(card)
        {
            this.card = card;
        }

        public static implicit operator uiCard(uiCardSetup s) => s.card;

        public uiCardSetup Caption(string value)
        {
            card.CaptionText = value;
            return this;
        }

        public uiCardSetup Caption(bbLoc loc)
        {
            card.LocBind(loc, s => card.CaptionText = s);
            return this;
        }

        public uiCardSetup Icon(RES_BITMAP resource)
        {
            card.SetIcon(resource);
            return this;
        }

        public uiCardSetup Icon(uiBitmapResource resource)
        {
            card.SetIcon(resource);
            return this;
        }

        public uiCardSetup Collapsible(bool value = true)
        {
            card.IsCollapsible = value;
            return this;
        }

        public uiCardSetup Collapsed(bool value = true)
        {
            card.IsCollapsed = value;
            return this;
        }

        public uiCardSetup OnCollapseChanged(Action<uiCard, bool> handler)
        {
            // Handlers receive the card and the new collapsed value.
            card.OnCollapseChanged += handler;
            return this;
        }
    }

    /// <summary>
    /// A uiObject that acts as a CSSCollapsible with  Header (caption optional icon optional) and an Content
    /// </summary>
    [dataComponent("Card")]
    [dataContainer("Children", Order = 10000)]
    public class uiCard : uiObject
    {
        public uiCard(string classes = null, uiStyle style = null) : base(classes, style)
        {
            Design();
            Style.Apply(this, classes);
        }

        public uiCardSetup Setup { get; private set; }
        public uiTile HeaderControl { get; private set; }
        public uiImage IconControl { get; private set; }
        public uiText CaptionControl { get; private set; }
        public uiObject ContentControl { get; private set; }

        private void Design()
        {
            Setup = new uiCardSetup(this);

            Setup
                .Layout_Flow()
                .Width_ContentOrFit("16x", Theme.DefaultContentWidth)
                .Height_Content(Theme.LineHeight)
                .Padding(0)
                .ColorBackground(Theme.Color_CardBackground)
                .Rounding(Theme.CardRounding)
                .Border(Theme.Color_CardBorder, Theme.CardBorderWidth);

            // The header is a clickable tile. Its click toggles IsCollapsed only while the card is
            // collapsible.
            HeaderControl = new uiTile();
            HeaderControl.Setup
                .Layout_Dock_Top()
                .Width_Fit()
                .Height_Content(Theme.CardIconSize)
                .Padding(Theme.CardHeaderPadding)
                .Spacing(Theme.CardHeaderSpacing)
                .Rounding(0)
                .BorderWidth(0)
                .OnClick(tile =>
                {
                    if (isCollapsible)
                        IsCollapsed = !IsCollapsed;
                });

            Add(HeaderControl);

            // Initialize Theme Colors for Header
            ColorHeaderBack = Theme.Color_CardHeader;
            ColorHeaderHoverBack = Theme.Color_ButtonBackgroundHover;
            ColorHeaderPressedBack = Theme.Color_ButtonBackgroundPressed;
            ColorHeaderFore = Theme.Color_CardHeaderFore;
            ColorHeaderHoverFore = Theme.Color_CardHeaderHoverFore;
            ColorHeaderPressedFore = Theme.Color_CardHeaderPressedFore;

            // The icon is square, sized from Theme.CardIconSize, and hidden until SetIcon supplies
            // a resource.
            IconControl = new uiImage();
            IconControl.Setup
                .Layout_Flow(valign: uiAlign.Center)
                .Size(ParseValue(Theme.CardIconSize), ParseValue(Theme.CardIconSize))
                .Hide();
            HeaderControl.Add(IconControl);

            CaptionControl = new uiText();
            CaptionControl.Setup
                .Layout_Flow(valign: uiAlign.Center)
                .Width_ContentOrFit()
                .Height_Content()
                .FontSize("1.2f")
                .ColorForeground(Theme.Color_CardCaption)
                .SingleLine(true);
            HeaderControl.Add(CaptionControl);

            // ContentControl is added after the header and is the part hidden when the card
            // collapses.
            ContentControl = new uiObject();
            ContentControl.Setup
                .Layout_Dock_Top()
                .Width_Fit()
                .Height_Content()
                .Spacing(Theme.Spacing)
                .Padding(ParseValue(Theme.CardPadding))
                .ColorBackground(Theme.Color_CardBackground);

            Add(ContentControl);

            // This runs after all children exist because it needs each of them. It is also what
            // first copies the header colours set above onto the header tile.
            UpdateHeaderVisibility();
        }

        private string captionText = string.Empty;
        [dataProperty(Order = 10000, EditCaption = true)]
        public string CaptionText
        {
            get => captionText;
            set
            {
                // Only a changed caption updates the text and header visibility. An empty or null
                // caption alone no longer keeps the header visible.
                if (captionText != value)
                {
                    captionText = value;
                    CaptionControl.Text = value;
                    UpdateHeaderVisibility();
                }
            }
        }

        private bool isCollapsible = false;
        [dataProperty(Order = 10000)]
        public bool IsCollapsible
        {
            get => isCollapsible;
            set
            {
                // Toggling this changes header visibility and switches the header's hover and
                // pressed colours between interactive and static.
                if (isCollapsible != value)
                {
                    isCollapsible = value;
                    UpdateHeaderVisibility();
                }
            }
        }

        private bool isCollapsed = false;
        [dataProperty(Order = 10000)]
        public bool IsCollapsed
        {
            get => isCollapsed;
            set
            {
                // The event fires only on a real change, after ContentControl's visibility has
                // been updated. Setting this directly works even when the card is not collapsible;
                // only the header click checks that.
                if (isCollapsed != value)
                {
                    isCollapsed = value;
                    UpdateCollapseState();
                    OnCollapseChanged?.Invoke(this, value);
                }
            }
        }

        public event Action<uiCard, bool> OnCollapseChanged;

        /// <summary>
        /// iconSource, not whether the bitmap is loaded, decides if the icon and header are shown.
        /// A null RES_BITMAP gives a null resource and hides the icon.
        /// </summary>
        private uiBitmapResource iconSource;
        public void SetIcon(RES_BITMAP resource) => SetIcon(resource?.Bitmap);
        public void SetIcon(uiBitmapResource resource)
        {
            iconSource = resource;
            IconControl.Bitmap = resource;
            UpdateHeaderVisibility();
        }

        /// <summary>
        /// Changing these after construction does not reach the header until the next
        /// UpdateHeaderVisibility call, which is triggered by caption, icon or collapsible changes.
        /// </summary>
        public SKColor ColorHeaderBack { get; set; }
        public SKColor ColorHeaderHoverBack { get; set; }
        public SKColor ColorHeaderPressedBack { get; set; }
        public SKColor ColorHeaderFore { get; set; }
        public SKColor ColorHeaderHoverFore { get; set; }
        public SKColor ColorHeaderPressedFore { get; set; }

        private void UpdateHeaderVisibility()
        {
            // The header shows if there is a caption, an icon, or the card is collapsible, so a
            // collapsible card always keeps something to click.
            bool hasCaptionOrIcon = !string.IsNullOrEmpty(captionText) || iconSource != null || isCollapsible;
            HeaderControl.IsVisible = hasCaptionOrIcon;

            IconControl.IsVisible = iconSource != null;
            UpdateHeaderColors();
            UpdateCollapseState();
            Invalidate_Layout();
        }

        private void UpdateHeaderColors()
        {
            HeaderControl.ColorNormalBack = ColorHeaderBack;
            HeaderControl.ColorNormalFore = ColorHeaderFore;

            // A non-collapsible header also uses its normal colours for hover and pressed, so it
            // gives no click feedback.
            if (isCollapsible)
            {
                HeaderControl.ColorHoverBack = ColorHeaderHoverBack;
                HeaderControl.ColorHoverFore = ColorHeaderHoverFore;
                HeaderControl.ColorPressedBack = ColorHeaderPressedBack;
                HeaderControl.ColorPressedFore = ColorHeaderPressedFore;
            }
            else
            {
                HeaderControl.ColorHoverBack = ColorHeaderBack;
                HeaderControl.ColorHoverFore = ColorHeaderFore;
                HeaderControl.ColorPressedBack = ColorHeaderBack;
                HeaderControl.ColorPressedFore = ColorHeaderFore;
            }
        }
        protected override void PrePaint(SKCanvas c)
        {
            base.PrePaint(c);

            // The caption is a separate text control, so its colour is set from the header tile's
            // state on each paint. Non-collapsible cards always use the normal foreground.
            if (isCollapsible)
                CaptionControl.ColorForeground = HeaderControl.CurrentState switch
                {
                    uiTile.TileState.Hover => ColorHeaderHoverFore,
                    uiTile.TileState.Pressed => ColorHeaderPressedFore,
                    _ => ColorHeaderFore
                };
            else
                CaptionControl.ColorForeground = ColorHeaderFore;
        }
        

        private void UpdateCollapseState()
        {
            ContentControl.IsVisible = !isCollapsed;
            Invalidate_Layout();
        }
    }
}
