/*
 * Fluent builder for uiInputNumber. Each method sets one property on the wrapped input and returns
 * the setup for chaining, and the implicit conversion yields the input itself, so a chain can be
 * assigned straight to a uiInputNumber variable.
 */
using System;
using SkiaSharp;
using lornerex.App.Loc;

namespace lornerex.App.UI
{

    public class uiInputNumberSetup : uiInputBaseSetup<uiInputNumberSetup>
    {
        private uiInputNumber numInput;
        public uiInputNumberSetup(uiInputNumber input) : base(input) { numInput = input; }

        public static implicit operator uiInputNumber(uiInputNumberSetup s) => s.numInput;

        public uiInputNumberSetup Value(decimal? value) { numInput.Value = value; return this; }
        public uiInputNumberSetup NumberType(uiNumericType type) { numInput.NumberType = type; return this; }
        /// <summary>
        /// Both bounds are always assigned; passing null for either removes that limit.
        /// </summary>
        public uiInputNumberSetup Range(decimal? min, decimal? max) { numInput.MinValue = min; numInput.MaxValue = max; return this; }
        public uiInputNumberSetup DecimalPlaces(int places) { numInput.DecimalPlaces = places; return this; }
        public uiInputNumberSetup GroupSeparator(bool show = true) { numInput.ShowGroupSeparator = show; return this; }
        public uiInputNumberSetup ZeroPadding(int digits) { numInput.ZeroPadding = digits; return this; }
        public uiInputNumberSetup Hint(string value) { numInput.Hint = value; return this; }                
        public uiInputNumberSetup Step(decimal value) { numInput.Step = value; return this; }
    }

}
