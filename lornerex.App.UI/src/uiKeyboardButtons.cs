/*
 * A named group of keyboard layout buttons; its list starts empty and callers fill it.
 */
using System;
using System.Collections.Generic;

namespace lornerex.App.UI
{
    internal class uiKeyboardButtons
    {
        internal String Name { get; }
        internal List<uiKeyboardLayoutButton> Items { get; } = new List<uiKeyboardLayoutButton>();

        internal uiKeyboardButtons(string name)
        {
            this.Name = name;
        }
    }
}
