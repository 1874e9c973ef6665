/*
 * Provides the common modal window frame for dialogs: a centred, bordered box with a header
 * holding an optional icon and caption, a content area, and a bottom button bar that stays hidden
 * until the first button is added. uiDialog_WindowSetup is a fluent wrapper whose methods write
 * straight into the dialog's controls and return itself for chaining. Keyboard handling maps Enter
 * and Escape onto the AcceptButton and CancelButton properties. When CloseOnEscape is on, Escape
 * falls back to cancelling the dialog. Show is a shortcut that opens a message dialog on the root
 * object.
 */
using lornerex.App.Localization;
using SkiaSharp;
using System;
using System.Threading.Tasks;

namespace lornerex.App.UI
{
    public class uiDialog_WindowSetup : uiObjectSetupBase<uiDialog_WindowSetup>
    {
        uiDialog_Window dialog;

        public uiDialog_WindowSetup(uiDialog_Window dialog) : base(dialog) => this.dialog = dialog;

        /// <summary>
        /// Lets a fluent chain that ends in a Setup call be assigned directly to a uiDialog_Window
        /// variable.
        /// </summary>
        public static implicit operator uiDialog_Window(uiDialog_WindowSetup s) => s.dialog;

        public uiDialog_WindowSetup Caption(string value)
        {
            dialog.CaptionControl.Text = value;
            return this;
        }

        public uiDialog_WindowSetup Icon(RES_BITMAP resource)
        {
            dialog.ImageControl.Setup.Bitmap(resource.Bitmap);
            // The image control is created hidden, so setting an icon must also make it visible.
            dialog.ImageControl.IsVisible = true;
            return this;
        }

        public uiDialog_WindowSetup Icon(uiBitmapResource resource)
        {
            dialog.ImageControl.Setup.Bitmap(resource);
            dialog.ImageControl.IsVisible = true;
            return this;
        }

        public uiDialog_WindowSetup Button(string caption, RES_BITMAP image = null, Action<uiButton> onClick = null)
        {
            dialog.AddButton(caption, image, onClick);
            return this;
        }

        /// <summary>
        /// Shorthand for a button with a click handler and no image.
        /// </summary>
        public uiDialog_WindowSetup Button(string caption, Action<uiButton> button) => Button(caption, null, button);
    }

    [dataComponent("Dialog_Window", "")]
    public class uiDialog_Window : uiDialog_Base
    {
        // Výchozí chování: dialog lze zavřít klávesou Esc.
        public bool CloseOnEscape { get; set; } = true;

        public uiDialog_Window(string classes = null, uiStyle style = null) : base(classes, style)
        {
            Setup = new uiDialog_WindowSetup(this);

            // The whole control tree is built here once; the control properties below are assigned
            // only inside these builders and stay fixed afterwards.
            WindowControl = Add<uiObject>(o =>
            {
                o.Setup
                    .Layout_Margin(uiAlign.Center, uiAlign.Center)
                    .Margin("1x")
                    .Width_ContentOrFit(ParseValue("3h"), ParseValue("96x"))
                    .Height_ContentOrFit(ParseValue("3h"))
                    .Spacing("0.25h")
                    .Border(Theme.Color_WindowBorder, Theme.Window_BorderWidth)
                    .Rounding(ParseValue(Theme.Window_Rounding))
                    .ColorBackground(SKColors.White);

                HeaderControl = o.Add<uiObject>(c =>
                {
                    c.Setup
                        .Layout_Dock_Top(uiAlign.Stretch)
                        .Width_ContentOrFit()
                        .Height_Content()
                        .Padding(Theme.Window_HeaderPadding)
                        .ColorBackground(Theme.Color_DialogCaption);

                    ImageControl = c.Add<uiImage>(a => a
                        .Setup
                            .Layout_Flow(null, null, false, false)
                            .Hide()
                        );

                    CaptionControl = c.Add<uiText>(b => b
                        .Setup
                            .Layout_Flow(null, null, false, false)
                            .Text("Caption")
                            .FontBold()
                            .FontSize("1.15f")
                            .ColorForeground(Theme.Color_DialogCaptionText)
                        );
                });

                HeaderLine = o.Add<uiLine>(l => l
                    .Setup
                        .Layout_Dock_Top(uiAlign.Stretch)
                        .Height("0.2h")
                        .Margin("2.5x 0 2.5x 0")
                        .Color(Theme.Color_DialogHeaderLine)
                    );

                // The bottom bar and its separator line start hidden; AddButton shows them.
                BottomMenu = o.Add<uiObject>(e => e
                    .Setup
                        .Layout_Dock_Bottom(uiAlign.Stretch)
                        .Width_ContentOrFit()
                        .Height_Content()
                        .Padding(Theme.Window_HeaderPadding)
                        .ColorBackground(Theme.Color_DialogBottomMenu)
                        .Spacing("0.25h")
                        .Hide()
                    );

                BottomMenuLine = o.Add<uiLine>(l => l
                    .Setup
                        .Layout_Dock_Bottom(uiAlign.Stretch)
                        .Height("0.2h")
                        .Margin("2.5x 0 2.5x 0")
                        .Color(Theme.Color_DialogBottomMenuLine)
                        .Hide()
                    );

                // Derived dialogs add their controls to Content, which has vertical scrolling
                // enabled and is marked as a focus switcher.
                Content = o.Add<uiObject>(g => g
                    .Setup
                        .Layout_Dock_Top(uiAlign.Stretch)
                        .Width_ContentOrFit()
                        .Height_ContentOrFit()
                        .Padding("1h")
                        .Spacing("0.25h")
                        .IsFocusSwitcher(true)
                        .ScrollingV(true)
                    );
            });

            Style.Apply<uiDialog_Window>(this, classes);
        }

        public uiDialog_WindowSetup Setup { get; private set; }

        public uiObject WindowControl { get; private set; }
        public uiObject HeaderControl { get; private set; }
        public uiText CaptionControl { get; private set; }
        public uiImage ImageControl { get; private set; }
        public uiObject Content { get; private set; }
        public uiObject BottomMenu { get; private set; }
        public uiLine HeaderLine { get; private set; }
        public uiLine BottomMenuLine { get; private set; }

        /// <summary>
        /// Tlačítko, které se aktivuje klávesou Enter.
        /// </summary>
        public uiButton AcceptButton { get; set; }

        /// <summary>
        /// Tlačítko, které se aktivuje klávesou Escape.
        /// </summary>
        public uiButton CancelButton { get; set; }

        /// <summary>
        /// <b>Enter</b> aktivuje <see cref="AcceptButton"/>, je-li viditelné a povolené. <b>Escape</b> aktivuje
        /// <see cref="CancelButton"/>, je-li viditelné a povolené, jinak při povoleném <see cref="CloseOnEscape"/>
        /// zavolá <c>DialogResult.Cancel()</c>. Ostatní klávesy zpracuje předek.
        /// </summary>
        public override void KeyPress(uiKeyInfo keyInfo, EventParams prms)
        {
            // Enter without a visible, enabled AcceptButton is not consumed here and goes on to
            // the base handler.
            if (keyInfo.IsEnter)
            {
                if (AcceptButton != null && AcceptButton.IsVisible && AcceptButton.IsEnabled)
                {
                    AcceptButton.PerformClick();
                    prms.Handled = true;
                    return;
                }
            }
            else if (keyInfo.KeyCode == uiKeys.Escape)
            {
                if (CancelButton != null && CancelButton.IsVisible && CancelButton.IsEnabled)
                {
                    CancelButton.PerformClick();
                    prms.Handled = true;
                    return;
                }

                // Escape with neither a usable CancelButton nor CloseOnEscape also falls through
                // to the base handler.
                if (CloseOnEscape)
                {
                    DialogResult.Cancel();
                    prms.Handled = true;
                    return;
                }
            }

            base.KeyPress(keyInfo, prms);
        }

        /// <summary>
        /// Each call makes the new button the AcceptButton, so after several calls Enter clicks the
        /// one added last; a dialog that wants another default must reassign AcceptButton after
        /// adding its buttons.
        /// </summary>
        public uiButton AddButton(string caption, RES_BITMAP image = null, Action<uiButton> onClick = null)
        {
            BottomMenu.IsVisible = true;
            BottomMenuLine.IsVisible = true;
            var b = BottomMenu.Add<uiButton>(bt =>
            {
                // Buttons go into the bottom bar in call order, using flow layout aligned to End.
                bt.Setup.Layout_Flow(uiAlign.End).Caption(caption).OnClick(onClick);
                if (image != null) bt.Setup.Image(image);
            });
            AcceptButton = b;
            return b;
        }

        /// <summary>
        /// Opens a uiDialog_Message on the engine root, independent of any caller object, and
        /// awaits the task returned by ShowDialog.
        /// </summary>
        public static async Task Show(string message, string caption = "Informace")
        {
            var m = new uiDialog_Message(message, caption);
            await uiEngine.Root.ShowDialog(m);
        }
    }
}
