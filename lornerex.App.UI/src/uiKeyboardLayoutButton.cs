/*
 * Describes one key: its cell position and size on the layout grid, the value it types or the
 * command it runs, optional top and bottom hint texts, and alternates offered in a popup, each
 * with a separate set for shift.
 */
using System;

namespace lornerex.App.UI
{
    internal class uiKeyboardLayoutButton
    {
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
        public string Value { get; }
        /// <summary>
        /// Value may take the form caption:command:argument, and the caption is the text before the
        /// first colon, so "Back:bck" shows "Back". A lone ":" is returned whole because splitting
        /// it would leave an empty caption.
        /// </summary>
        public string Caption
        {
            get
            {
                if(Value == null) return null;

                if(Value == ":") return Value;

                return Value.Split(':')[0];
            }
        }
        public string ValueTopHint { get; }
        public string ValueBotHint { get; }
        public string[] ValueAlt { get; }

        public string ShiftValue { get; }
        public string ShiftCaption
        {
            get
            {
                if(ShiftValue == null) return null;

                if(ShiftValue == ":") return ShiftValue;

                return ShiftValue.Split(':')[0];
            }
        }
        public string ShiftValueTopHint { get; }
        public string ShiftValueBotHint { get; }
        public string[] ShiftValueAlt { get; }

        public uiKeyboardLayoutButton(int x, int y, int width, int height, string value, string valueTopHint, string valueBotHint, string[] valueAlt, string shiftValue, string shiftValueTopHint, string shiftValueBotHint, string[] shiftValueAlt)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;

            this.Value = value;
            this.ValueAlt = valueAlt;
            this.ValueTopHint = valueTopHint;
            this.ValueBotHint = valueBotHint;

            this.ShiftValue = shiftValue;
            // When no shift alternates are given, the key offers its unshifted alternates under
            // shift as well. The other shift fields have no such fallback.
            this.ShiftValueAlt = shiftValueAlt != null ? shiftValueAlt : valueAlt;
            this.ShiftValueTopHint = shiftValueTopHint;
            this.ShiftValueBotHint = shiftValueBotHint;
        }
    }
}
