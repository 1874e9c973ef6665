/*
 * Implements a combo input whose committed value is a string key. The text box shows the caption
 * of the matching item, or the raw key when no item matches. A "..." action button opens a context
 * list of all items, and picking one commits its key. When IsEditable is on, the user may also
 * type a value: it is checked live while typing, committed on Enter or focus loss, and Escape
 * restores the committed caption. Read-only state disables both typing and the dropdown button.
 */
using lornerex.App.Loc;
using SkiaSharp;
using System;
using System.Collections.Generic;

namespace lornerex.App.UI
{
    [dataComponent("InputCombo", "")]
    public class uiInputCombo : uiInputBase
    {
        /// <summary>Tlačítko otevírající seznam — veřejné pro Setup fluent volání.</summary>
        public uiButton DropdownButton { get; private set; }

        private string committedValue;
        /// <summary>
        /// Items are looked up by Key with List.Find, so with duplicate keys the first one supplies
        /// the caption.
        /// </summary>
        public List<uiComboItem> Items { get; } = new List<uiComboItem>();
        private bool isEditable = false;
        private string hint = string.Empty;

        public uiInputCombo(string classes = null, uiStyle style = null) : base(classes, style)
        {
            this.Setup = new uiInputComboSetup(this);

            // The base constructor has already created the text box by now, so this button lands
            // in the actions column beside it.
            DropdownButton = AddAction("...", null, OnDropdownClick);

            // isEditable starts false, so the text box is read-only until IsEditable is turned on.
            UpdateEditableState();
            Style.Apply(this, classes);
        }

        public uiInputComboSetup Setup { get; private set; }

        // ----------------------------------------------------------------
        // Předefinice EditArea: uiTextInput
        // ----------------------------------------------------------------
        public uiTextInput TextInput => (uiTextInput)EditArea;

        protected override uiObject CreateEditArea()
        {
            return Add<uiTextInput>(o =>
            {
                o.Setup.Width_ContentOrFit().Height_Content();
                o.OnTextChanged += _ => OnInnerTextChanged();
                o.OnFocusLost += _ => OnInnerCommit();
                o.OnEnter += _ => OnInnerCommit();
                o.OnEscape += _ => RevertToCommitted();
            });
        }

        // ----------------------------------------------------------------
        // Value jako string
        // ----------------------------------------------------------------

        public string Value
        {
            get => committedValue;
            set
            {
                committedValue = value;
                if (TextInput != null)
                    TextInput.Text = ResolveDisplayText(value);
                OnProgrammaticSet(value);
                SyncIsValidVisual();
            }
        }

        public string SelectedCaption
        {
            get
            {
                if (committedValue == null) return null;
                return Items.Find(i => i.Key == committedValue)?.Caption;
            }
        }

        public string Hint { get => hint; set { hint = value ?? string.Empty; if (TextInput != null) TextInput.TextHint = hint; } }

        // ----------------------------------------------------------------
        // IsEditable
        // ----------------------------------------------------------------

        public bool IsEditable
        {
            get => isEditable;
            set
            {
                if (isEditable == value) return;
                isEditable = value;
                UpdateEditableState();
            }
        }

        public override bool IsReadOnly
        {
            get => base.IsReadOnly;
            set
            {
                base.IsReadOnly = value;
                UpdateEditableState();
                if (DropdownButton != null)
                    DropdownButton.IsEnabled = !value;
            }
        }

        // ----------------------------------------------------------------
        // uiInputBase contract
        // ----------------------------------------------------------------

        public override object GetValue() => committedValue;

        public override void SetValue(object value)
        {
            Value = value?.ToString();
        }

        protected override bool IsValueEmpty(object value)
        {
            if (value == null) return true;
            // Unlike the base rule, whitespace-only text counts as a filled value here.
            if (value is string s && string.IsNullOrEmpty(s)) return true;
            return false;
        }

        // ----------------------------------------------------------------
        // Interní handlery
        // ----------------------------------------------------------------

        private void OnInnerTextChanged()
        {
            if (TextInput == null) return;

            // When the combo is not editable, the text only mirrors the committed value, so text
            // changes are not validated.
            if (!isEditable)
            {
                return;
            }

            // Empty text is validated as null, the same form a commit would store; the result only
            // colours the text box and leaves IsValid unchanged.
            string candidate = string.IsNullOrEmpty(TextInput.Text) ? null : TextInput.Text;
            bool valid = ValidateCandidate(candidate, out _);
            TextInput.IsValid = valid;
        }

        private void OnInnerCommit()
        {
            if (TextInput == null) return;

            if (!isEditable)
            {
                return;
            }

            // Text still shows the committed value's caption: nothing was edited.
            if (TextInput.Text == ResolveDisplayText(committedValue)) { SyncIsValidVisual(); return; }

            // Typed text becomes the value as it stands and is not matched against item captions,
            // so typing a caption stores that caption, not its key.
            string candidate = string.IsNullOrEmpty(TextInput.Text) ? null : TextInput.Text;
            // No commit and no OnValueChanged when the typed value equals the committed one.
            if (committedValue == candidate) return;

            committedValue = candidate;
            OnUserCommit(candidate);
            SyncIsValidVisual();
        }

        private void SyncIsValidVisual()
        {
            if (TextInput != null) TextInput.IsValid = IsValid;
        }

        protected override void OnIsValidChanged() => SyncIsValidVisual();

        /// <summary>
        /// Restores the displayed caption and resyncs the visual valid state without re-running
        /// validation, unlike the base version, which goes through SetValue.
        /// </summary>
        public override void RevertToCommitted()
        {
            if (TextInput != null)
                TextInput.Text = ResolveDisplayText(committedValue);
            SyncIsValidVisual();
        }

        /// <summary>
        /// The list is built fresh on each click from the current Items, so item changes show up
        /// the next time it opens.
        /// </summary>
        private async void OnDropdownClick(uiButton button)
        {
            uiDialog_Context_List ctx = new uiDialog_Context_List();
            ctx.ContentControl.Setup
                        .Rounding(Theme.CardRounding)
                        .Border(Theme.Color_Border, "0.1x")
                        .Padding("0.25x")
                        .ColorBackground(Theme.Color_Background);

            uiTile selectedTile = null;
            foreach (uiComboItem item in Items)
            {
                // The tile of the committed item gets the secondary background so the current
                // choice is marked.
                bool isSelected = (item.Key == committedValue);
                uiTile tile = ctx.ContentControl.Add<uiTile>(tile =>
                {
                    tile.Tag = item.Key;
                    tile.Setup
                        .Layout_Dock_Top(uiAlign.Stretch)
                        .Width_ContentOrFit().Height_Content()
                        .Padding("0.5x 1x")
                        .Rounding(0f)
                        .ColorNormalBack(isSelected ? Theme.Color_BackgroundSecondary : SKColors.Transparent)
                        .ColorHoverBack(Theme.Color_BackgroundSecondary)
                        .ColorPressedBack(Theme.Color_BackgroundSecondary)
                        .ColorNormalFore(Theme.Color_Foreground)
                        .ColorHoverFore(Theme.Color_Foreground)
                        .ColorPressedFore(Theme.Color_Foreground);
                    tile.Add<uiText>(t =>
                    {
                        t.Setup.Layout_Flow().Width_ContentOrFit().Height_Content().Text(item.Caption);
                    });
                    tile.OnClick += _ =>
                    {
                        // Picking a tile commits its key as a user edit, raising OnValueChanged
                        // even when the same item is chosen again, then closes the list.
                        this.committedValue = (string)tile.Tag;
                        if (TextInput != null)
                            TextInput.Text = ResolveDisplayText(committedValue);
                        OnUserCommit(committedValue);
                        SyncIsValidVisual();
                        ctx.DialogResult.Accept();
                    };
                });

                // selectedTile stays null when the committed value matches no item, and is passed
                // to FocusInitial as null.
                if (isSelected) selectedTile = tile;
            }

            // The list is positioned against the edit area's screen rectangle.
            var rect = EditArea.MapLocalToScreen(EditArea.GetClientRect());

            ctx.AlignToRect(rect);
            ctx.FocusInitial(selectedTile);
            await ShowDialog(ctx);
            // After the list closes, focus returns to the dropdown button.
            button.IsFocused = true;
        }

        private void UpdateEditableState()
        {
            if (TextInput != null)
                TextInput.IsReadOnly = !isEditable || IsReadOnly;
        }

        private string ResolveDisplayText(string value)
        {
            if (value == null) return string.Empty;
            var item = Items.Find(i => i.Key == value);
            return item?.Caption ?? value;
        }
    }
}
